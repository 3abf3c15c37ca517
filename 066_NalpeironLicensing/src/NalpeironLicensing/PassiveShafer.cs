using System;
using System.Collections.Generic;

namespace NalpeironLicensing;

/// <summary>
/// Instance methods subtract securityOffset from native results. Init must run on the same instance
/// that serves the later calls, because a fresh instance subtracts zero.
/// </summary>
public class PassiveShafer
{
    public const string PASSIVE_LIBRARY = "PassiveFilechck";

    [System.Runtime.InteropServices.DllImport(PASSIVE_LIBRARY, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern int PSLLibOpen([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPUTF8Str)]string xmlParams);

    [System.Runtime.InteropServices.DllImport(PASSIVE_LIBRARY, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern int PSLLibClose();

    [System.Runtime.InteropServices.DllImport(PASSIVE_LIBRARY, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern int PSLGetErrorMsg(int pslErrorNo, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]out string errMsg);

    [System.Runtime.InteropServices.DllImport(PASSIVE_LIBRARY, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern int PSLGetFilepath([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPUTF8Str)]string extension, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]out string filepath);
    
    [System.Runtime.InteropServices.DllImport(PASSIVE_LIBRARY, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern int PSLValidateLibrary(int customerId, int productId);

    [System.Runtime.InteropServices.DllImport(PASSIVE_LIBRARY, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern int PSLGetVersion([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]out string version);

    [System.Runtime.InteropServices.DllImport(PASSIVE_LIBRARY, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern int PSLGetComputerID([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]out string computerId);

    [System.Runtime.InteropServices.DllImport(PASSIVE_LIBRARY, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern int PSLGetLicenseStatus(out int licenseStatus);

    [System.Runtime.InteropServices.DllImport(PASSIVE_LIBRARY, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern int PSLGetLicenseCode([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]out string licenseCode);

    [System.Runtime.InteropServices.DllImport(PASSIVE_LIBRARY, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern int PSLImportLicense([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPUTF8Str)]string licenseCode, out int licenseStatus, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPUTF8Str)]string licenseContainer);

    [System.Runtime.InteropServices.DllImport(PASSIVE_LIBRARY, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern int PSLGetFeatureStatus([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPUTF8Str)]string featureName, out int featureStatus);

    [System.Runtime.InteropServices.DllImport(PASSIVE_LIBRARY, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern int PSLGetUDFValue([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPUTF8Str)]string udfName,
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]out string udfValue);

    [System.Runtime.InteropServices.DllImport(PASSIVE_LIBRARY, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern int PSLGetNumbAvailProc(out int noProc, out int availProc);

    [System.Runtime.InteropServices.DllImport(PASSIVE_LIBRARY, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern int PSLFree(IntPtr memPtr);

    /// <summary>
    /// Stays 0 unless Init ran with all three auth values nonzero. A later Init with a zero value
    /// keeps the earlier offset, while the second overload sends SecurityValue "0".
    /// </summary>
    private uint securityOffset = 0;

    public int Init(ShaferSecurityParams @params, ShaferPassiveParams parameters, out bool badImage)
    {
        return Init(@params.CustomerID, @params.ProductID, @params.XAuth, @params.YAuth, @params.ZAuth, parameters, out badImage);
    }

    public int Init(int customerId, int productId, uint x, uint y, uint z, ShaferPassiveParams parameters, out bool badImage)
    {
        // These keys are the names passed on under PSLXMLParams. LogQLen matches the XML element
        // name used for LogQueueLength. SecurityValue starts at "0" so it is always present.
        var paramDict = new Dictionary<string, string>
        {
            { "SecurityValue", "0" },
            { "LicenseCode", parameters.LicenseCode ?? string.Empty },
            { "LogLevel", ((int)parameters.LogLevel).ToString() },
            { "WorkGroup", parameters.WorkGroup ?? string.Empty },
            { "MaxLogSize", parameters.MaxLogSize.ToString() },
            { "LogQLen", parameters.LogQueueLength.ToString() },
            { "WorkDir",  parameters.WorkDir ?? System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Nalpeiron") },
        };

        return Init(customerId, productId, x, y, z, paramDict, out badImage);
    }

    /// <summary>
    /// Returns 0 if successful.
    /// If return is negative, call Shafer::GetErrorMessage to return the error message.
    /// </summary>
    public int Init(int customerId, int productId, uint x, uint y, uint z, Dictionary<string, string> parameters, out bool badImage)
    {
        // Set before any return, so only the BadImageFormatException path reports true.
        badImage = false;
        int retval = 0;

        // GetInt32 excludes the upper bound, so the seed is 1 to 499 and never 0.
        uint seed = (uint)System.Security.Cryptography.RandomNumberGenerator.GetInt32(1, 500);
        // If any auth value is zero, no offset is computed and SecurityValue is left as supplied.
        if (x != 0 && y != 0 && z != 0)
        {
            this.securityOffset = Shafer.CalculateSecurityOffSet(seed, x, y, z);
            // Writes into the caller's dictionary, so a reused dictionary carries the seed of the
            // last call.
            parameters["SecurityValue"] = seed.ToString();
        }

        string xmlParameters = Shafer.ConstructXMLVariableTag(parameters, "PSLXMLParams");

        try
        {
            // Errors from opening are returned as raw native codes, with no offset removed.
            retval = PSLLibOpen(xmlParameters);
            if (retval < 0) return retval;
        }
        catch (BadImageFormatException)
        {
            // This exception usually means the native library does not match the process
            // architecture. retval is still 0 here, so callers must check badImage, not the return
            // value alone.
            badImage = true;
            return retval;
        }

        retval = PSLValidateLibrary(customerId, productId);
        // Example: with offset 17, a raw result of 17 gives 0 and a raw -5 gives -22. Only this
        // result is adjusted, not the PSLLibOpen one.
        return retval - (int)this.securityOffset;
    }

    /// <summary>
    /// If ApplicationEnd (PSLIBCLOSE)
    /// </summary>
    /// <returns>
    /// 0 if successful
    /// else an error number. Call PassiveShafer.GetErrorMessage to obtain a user-friendly message.
    /// </returns>
    public int ApplicationEndPSL()
    {
        // Not offset-adjusted, unlike the query wrappers, so this is the raw native code.
        int pslRetVal = PSLLibClose();
        return pslRetVal;
    }

    /// <summary>
    /// Calls securityOffset to PSLGetFilepath and return its value minus the securityOffset.
    /// </summary>
    /// <param name="extension">Passed in to PSLGetFilepath</param>
    /// <param name="path">Passed in to PSLGetFilepath</param>
    /// <returns>The result of PSLGetFilepath minus securityOffset.</returns>
    public int GetFilePath(string extension, out string path)
    {
        int retVal = PSLGetFilepath(extension, out path);
        // path is already set by the native call, so it is returned even when the adjusted code
        // signals failure.
        retVal -= (int)this.securityOffset;
        return retVal;
    }

    /// <summary>
    /// Calls securityOffset to PSLGetComputerID and return its value minus the securityOffset.
    /// </summary>
    /// <param name="computerId">Passed in to PSLGetComputerID</param>
    /// <returns>The result of PSLGetComputerID minus securityOffset.</returns>
    public int GetComputerId(out string computerId)
    {
        int retVal = PSLGetComputerID(out computerId);
        retVal -= (int)this.securityOffset;
        return retVal;
    }

    /// <summary>
    /// Calls securityOffset to PSLGetLicenseStatus and return its value minus the securityOffset.
    /// </summary>
    /// <param name="licenseStatus">Passed in to PSLGetLicenseStatus</param>
    /// <returns>The result of PSLGetLicenseStatus minus securityOffset.</returns>
    public int GetLicenseStatus(out int licenseStatus)
    {
        int retVal = PSLGetLicenseStatus(out licenseStatus);
        retVal -= (int)this.securityOffset;
        return retVal;
    }

    /// <summary>
    /// Calls securityOffset to PSLImportLicense and return its value minus the securityOffset.
    /// </summary>
    /// <param name="licenseCode">Security license from Nalpeiron Portal</param>
    /// <param name="licenseStatus">Passed in to PSLImportLicense</param>
    /// <param name="licenseContainer">PSLImportLicense string parameter</param>
    /// <returns>The result of PSLImportLicense minus securityOffset.</returns>
    public int ImportLicense(string licenseCode, out int licenseStatus, string licenseContainer)
    {
        int retVal = PSLImportLicense(licenseCode, out licenseStatus, licenseContainer);
        retVal -= (int)this.securityOffset;
        return retVal;
    }

    /// <summary>
    /// Calls securityOffset to PSLGetFeatureStatus and return its value minus the securityOffset.
    /// </summary>
    /// <param name="featureName">Passed in to PSLGetFeatureStatus</param>
    /// <param name="featureStatus">Passed in to PSLGetFeatureStatus</param>
    /// <returns>The result of PSLGetFeatureStatus minus securityOffset.</returns>
    public int GetFeatureStatus(string featureName, out int featureStatus)
    {
        int retVal = PSLGetFeatureStatus(featureName, out featureStatus);
        retVal -= (int)this.securityOffset;
        return retVal;
    }

    /// <summary>
    /// Calls securityOffset to PSLGetUDFValue and return its value minus the securityOffset.
    /// </summary>
    /// <param name="fieldName">Passed in to PSLGetUDFValue</param>
    /// <param name="fieldValue">Passed in to PSLGetUDFValue</param>
    /// <returns>The result of PSLGetUDFValue minus securityOffset.</returns>
    public int GetAAFieldValue(string fieldName, out string fieldValue)
    {
        int retVal = PSLGetUDFValue(fieldName, out fieldValue);
        retVal -= (int)this.securityOffset;
        return retVal;
    }

    /// <summary>
    /// Calls securityOffset to PSLGetNumbAvailProc and return its value minus the securityOffset.
    /// </summary>
    /// <param name="maximum">Passed in to PSLGetNumbAvailProc</param>
    /// <param name="available">Passed in to PSLGetNumbAvailProc</param>
    /// <returns>The result of PSLGetNumbAvailProc minus securityOffset.</returns>
    public int GetNumbAvailProc(out int maximum, out int available)
    {
        // The first native out value goes to maximum and the second to available; keep this order.
        int retVal = PSLGetNumbAvailProc(out maximum, out available);
        retVal -= (int)this.securityOffset;
        return retVal;
    }

    /// <summary>
    /// Maps a PSL (integer) error code to a string.
    /// </summary>
    /// <param name="errorCode">Refer to the PSLGetErrorMsg native function.</param>
    /// <param name="errorMessage">Refer to the PSLGetErrorMsg native function</param>
    /// <returns>PSLGetErrorMsg return value</returns>
    public static int GetErrorMessage(int errorCode, out string errorMessage)
    {
        // Static and unadjusted: the return value is the raw native code, whatever offset an
        // instance holds.
        int retVal = PSLGetErrorMsg(errorCode, out errorMessage);
        return retVal;
    }

    /// <summary>
    /// Obtains the library version.
    /// </summary>
    /// <param name="version">Refer to the PSLGetVersion native function</param>
    /// <returns>PSLGetVersion return value</returns>
    public static int GetLibVersion(out string version)
    {
        // Static, so it can run without Init; like GetErrorMessage, its result is not adjusted.
        int retVal = PSLGetVersion(out version);
        return retVal;
    }
}
