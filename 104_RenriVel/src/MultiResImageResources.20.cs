/*
 * Supplies dark-themed multi-resolution image lists as static properties, each built on first read
 * and then kept in its own static field. Every getter follows one pattern: if its field is null,
 * an immediately invoked lambda creates an empty ImageList, registers five resource accessors from
 * Resources_MultiResImages (one per ImageListSize: 64, 80, 96, 128 and 256), and the ??= stores
 * the finished list. Each property has a distinct backing field, so reading one never builds or
 * fills another. AddImage receives delegates rather than images, so this file only fixes which
 * resource belongs to which size node; when a resource is actually fetched is decided inside
 * ImageList.
 */
using System;
using RenriVel.Common.UI.ImageList;
using ImageList = RenriVel.Common.UI.ImageList.ImageList;

namespace RenriVel;

/// <summary>
/// Static resource class that provides access to multi-resolution image lists.
/// Each ImageList contains the same image decoded at multiple size nodes
/// (64, 80, 96, 128, 256) for sharp rendering at any display size.
/// </summary>
public static partial class MultiResImageResources
{
    /// <summary>
    /// When _aIEnable_dark is null, the lambda runs and its result is assigned and returned. When
    /// the field is already set, the right side is skipped and the stored list comes back
    /// unchanged. The cast to Func&lt;ImageList&gt; is needed because C# cannot invoke a bare
    /// lambda without a delegate type. For example, the first read builds a list with five entries;
    /// a second read finds the field non-null and makes no AddImage calls.
    /// </summary>
    public static ImageList AIEnableDark => _aIEnable_dark ??= ((Func<ImageList>)(() =>
    {
        // A fresh list per build, local until the return, so a half-filled list is never visible
        // through the field.
        ImageList il = new();
        // The lambda is stored, not evaluated here, so reading AIEnable_dark_128 is deferred to
        // ImageList. The second argument labels the node the image is filed under.
        il.AddImage(() => Resources_MultiResImages.AIEnable_dark_128, ImageListSize.Size128x128);
        il.AddImage(() => Resources_MultiResImages.AIEnable_dark_256, ImageListSize.Size256x256);
        il.AddImage(() => Resources_MultiResImages.AIEnable_dark_64, ImageListSize.Size64x64);
        il.AddImage(() => Resources_MultiResImages.AIEnable_dark_80, ImageListSize.Size80x80);
        il.AddImage(() => Resources_MultiResImages.AIEnable_dark_96, ImageListSize.Size96x96);
        // Assignment to the field happens only after this return. If any AddImage call throws, the
        // field stays null and the next read attempts the whole build again.
        return il;
    }))();
    /// <summary>
    /// Same lazy build for the AIUserAction dark images, cached in _aIUserAction_dark.
    /// </summary>
    public static ImageList AIUserActionDark => _aIUserAction_dark ??= ((Func<ImageList>)(() =>
    {
        ImageList il = new();
        il.AddImage(() => Resources_MultiResImages.AIUserAction_dark_128, ImageListSize.Size128x128);
        il.AddImage(() => Resources_MultiResImages.AIUserAction_dark_256, ImageListSize.Size256x256);
        il.AddImage(() => Resources_MultiResImages.AIUserAction_dark_64, ImageListSize.Size64x64);
        il.AddImage(() => Resources_MultiResImages.AIUserAction_dark_80, ImageListSize.Size80x80);
        il.AddImage(() => Resources_MultiResImages.AIUserAction_dark_96, ImageListSize.Size96x96);
        return il;
    }))();
    /// <summary>
    /// The three Categories lists that follow (Auto, Disabled, Google) and Primary after them are
    /// independent caches; building one leaves the others null until read.
    /// </summary>
    public static ImageList CategoriesAutoDark => _categoriesAuto_dark ??= ((Func<ImageList>)(() =>
    {
        ImageList il = new();
        il.AddImage(() => Resources_MultiResImages.CategoriesAuto_dark_128, ImageListSize.Size128x128);
        il.AddImage(() => Resources_MultiResImages.CategoriesAuto_dark_256, ImageListSize.Size256x256);
        il.AddImage(() => Resources_MultiResImages.CategoriesAuto_dark_64, ImageListSize.Size64x64);
        il.AddImage(() => Resources_MultiResImages.CategoriesAuto_dark_80, ImageListSize.Size80x80);
        il.AddImage(() => Resources_MultiResImages.CategoriesAuto_dark_96, ImageListSize.Size96x96);
        return il;
    }))();
    public static ImageList CategoriesDisabledDark => _categoriesDisabled_dark ??= ((Func<ImageList>)(() =>
    {
        ImageList il = new();
        il.AddImage(() => Resources_MultiResImages.CategoriesDisabled_dark_128, ImageListSize.Size128x128);
        il.AddImage(() => Resources_MultiResImages.CategoriesDisabled_dark_256, ImageListSize.Size256x256);
        il.AddImage(() => Resources_MultiResImages.CategoriesDisabled_dark_64, ImageListSize.Size64x64);
        il.AddImage(() => Resources_MultiResImages.CategoriesDisabled_dark_80, ImageListSize.Size80x80);
        il.AddImage(() => Resources_MultiResImages.CategoriesDisabled_dark_96, ImageListSize.Size96x96);
        return il;
    }))();
    /// <summary>
    /// Five entries, registered in the 128, 256, 64, 80, 96 order shared by most lists here.
    /// </summary>
    public static ImageList CategoriesGoogleDark => _categoriesGoogle_dark ??= ((Func<ImageList>)(() =>
    {
        ImageList il = new();
        il.AddImage(() => Resources_MultiResImages.CategoriesGoogle_dark_128, ImageListSize.Size128x128);
        il.AddImage(() => Resources_MultiResImages.CategoriesGoogle_dark_256, ImageListSize.Size256x256);
        il.AddImage(() => Resources_MultiResImages.CategoriesGoogle_dark_64, ImageListSize.Size64x64);
        il.AddImage(() => Resources_MultiResImages.CategoriesGoogle_dark_80, ImageListSize.Size80x80);
        il.AddImage(() => Resources_MultiResImages.CategoriesGoogle_dark_96, ImageListSize.Size96x96);
        return il;
    }))();
    public static ImageList CategoriesPrimaryDark => _categoriesPrimary_dark ??= ((Func<ImageList>)(() =>
    {
        ImageList il = new();
        il.AddImage(() => Resources_MultiResImages.CategoriesPrimary_dark_128, ImageListSize.Size128x128);
        il.AddImage(() => Resources_MultiResImages.CategoriesPrimary_dark_256, ImageListSize.Size256x256);
        il.AddImage(() => Resources_MultiResImages.CategoriesPrimary_dark_64, ImageListSize.Size64x64);
        il.AddImage(() => Resources_MultiResImages.CategoriesPrimary_dark_80, ImageListSize.Size80x80);
        il.AddImage(() => Resources_MultiResImages.CategoriesPrimary_dark_96, ImageListSize.Size96x96);
        return il;
    }))();
    /// <summary>
    /// Property names drop the underscores of their resources, so ConversationsDetailWizardDark
    /// reads ConversationsDetail_wizard_dark_* entries.
    /// </summary>
    public static ImageList ConversationsDetailWizardDark => _conversationsDetail_wizard_dark ??= ((Func<ImageList>)(() =>
    {
        ImageList il = new();
        il.AddImage(() => Resources_MultiResImages.ConversationsDetail_wizard_dark_128, ImageListSize.Size128x128);
        il.AddImage(() => Resources_MultiResImages.ConversationsDetail_wizard_dark_256, ImageListSize.Size256x256);
        il.AddImage(() => Resources_MultiResImages.ConversationsDetail_wizard_dark_64, ImageListSize.Size64x64);
        il.AddImage(() => Resources_MultiResImages.ConversationsDetail_wizard_dark_80, ImageListSize.Size80x80);
        il.AddImage(() => Resources_MultiResImages.ConversationsDetail_wizard_dark_96, ImageListSize.Size96x96);
        return il;
    }))();
    /// <summary>
    /// Lazy list for the ConversationsDisabled wizard images, stored in
    /// _conversationsDisabled_wizard_dark.
    /// </summary>
    public static ImageList ConversationsDisabledWizardDark => _conversationsDisabled_wizard_dark ??= ((Func<ImageList>)(() =>
    {
        ImageList il = new();
        il.AddImage(() => Resources_MultiResImages.ConversationsDisabled_wizard_dark_128, ImageListSize.Size128x128);
        il.AddImage(() => Resources_MultiResImages.ConversationsDisabled_wizard_dark_256, ImageListSize.Size256x256);
        il.AddImage(() => Resources_MultiResImages.ConversationsDisabled_wizard_dark_64, ImageListSize.Size64x64);
        il.AddImage(() => Resources_MultiResImages.ConversationsDisabled_wizard_dark_80, ImageListSize.Size80x80);
        il.AddImage(() => Resources_MultiResImages.ConversationsDisabled_wizard_dark_96, ImageListSize.Size96x96);
        return il;
    }))();
    /// <summary>
    /// Lazy list for the ConversationsEverywhere wizard images; a rename of any resource property
    /// breaks these lambdas at compile time, not at first read.
    /// </summary>
    public static ImageList ConversationsEverywhereWizardDark => _conversationsEverywhere_wizard_dark ??= ((Func<ImageList>)(() =>
    {
        ImageList il = new();
        il.AddImage(() => Resources_MultiResImages.ConversationsEverywhere_wizard_dark_128, ImageListSize.Size128x128);
        il.AddImage(() => Resources_MultiResImages.ConversationsEverywhere_wizard_dark_256, ImageListSize.Size256x256);
        il.AddImage(() => Resources_MultiResImages.ConversationsEverywhere_wizard_dark_64, ImageListSize.Size64x64);
        il.AddImage(() => Resources_MultiResImages.ConversationsEverywhere_wizard_dark_80, ImageListSize.Size80x80);
        il.AddImage(() => Resources_MultiResImages.ConversationsEverywhere_wizard_dark_96, ImageListSize.Size96x96);
        return il;
    }))();
    /// <summary>
    /// Lazy list for the DontSaveKey dark images, built once into _dontSaveKey_dark.
    /// </summary>
    public static ImageList DontSaveKeyDark => _dontSaveKey_dark ??= ((Func<ImageList>)(() =>
    {
        ImageList il = new();
        il.AddImage(() => Resources_MultiResImages.DontSaveKey_dark_128, ImageListSize.Size128x128);
        il.AddImage(() => Resources_MultiResImages.DontSaveKey_dark_256, ImageListSize.Size256x256);
        il.AddImage(() => Resources_MultiResImages.DontSaveKey_dark_64, ImageListSize.Size64x64);
        il.AddImage(() => Resources_MultiResImages.DontSaveKey_dark_80, ImageListSize.Size80x80);
        il.AddImage(() => Resources_MultiResImages.DontSaveKey_dark_96, ImageListSize.Size96x96);
        return il;
    }))();
    /// <summary>
    /// Lazy list for the DontSharePublicKey dark images, built once into _dontSharePublicKey_dark.
    /// </summary>
    public static ImageList DontSharePublicKeyDark => _dontSharePublicKey_dark ??= ((Func<ImageList>)(() =>
    {
        ImageList il = new();
        il.AddImage(() => Resources_MultiResImages.DontSharePublicKey_dark_128, ImageListSize.Size128x128);
        il.AddImage(() => Resources_MultiResImages.DontSharePublicKey_dark_256, ImageListSize.Size256x256);
        il.AddImage(() => Resources_MultiResImages.DontSharePublicKey_dark_64, ImageListSize.Size64x64);
        il.AddImage(() => Resources_MultiResImages.DontSharePublicKey_dark_80, ImageListSize.Size80x80);
        il.AddImage(() => Resources_MultiResImages.DontSharePublicKey_dark_96, ImageListSize.Size96x96);
        return il;
    }))();
    /// <summary>
    /// Stays null until DravaNorNewDark is first read; the ??= in that getter is the only write to
    /// it here.
    /// </summary>
    private static ImageList _dravaNorNew_dark;
    /// <summary>
    /// Stays null until SetupDravaNorDark is first read; its getter's ??= is the only write to it
    /// here.
    /// </summary>
    private static ImageList _setupDravaNor_dark;
    /// <summary>
    /// DravaNorNewDark and SetupDravaNorDark are two separate lists with separate backing fields and
    /// resources. Filling one does not fill the other.
    /// </summary>
    public static ImageList DravaNorNewDark => _dravaNorNew_dark ??= ((Func<ImageList>)(() =>
    {
        // Uses the same 128-first registration order as the lists above.
        ImageList il = new();
        il.AddImage(() => Resources_MultiResImages.DravaNorNew_dark_128, ImageListSize.Size128x128);
        il.AddImage(() => Resources_MultiResImages.DravaNorNew_dark_256, ImageListSize.Size256x256);
        il.AddImage(() => Resources_MultiResImages.DravaNorNew_dark_64, ImageListSize.Size64x64);
        il.AddImage(() => Resources_MultiResImages.DravaNorNew_dark_80, ImageListSize.Size80x80);
        il.AddImage(() => Resources_MultiResImages.DravaNorNew_dark_96, ImageListSize.Size96x96);
        return il;
    }))();
    /// <summary>
    /// Builds the same way as DravaNorNewDark, but from SetupDravaNor_dark_* resources.
    /// </summary>
    public static ImageList SetupDravaNorDark => _setupDravaNor_dark ??= ((Func<ImageList>)(() =>
    {
        ImageList il = new();
        // This list registers its sizes in ascending order, 64 up to 256, unlike the 128-first
        // order used elsewhere. It still ends up with the same five sizes, one entry each. Any
        // effect of order lies in ImageList, so keep it when editing if that behaviour is unclear.
        il.AddImage(() => Resources_MultiResImages.SetupDravaNor_dark_64, ImageListSize.Size64x64);
        il.AddImage(() => Resources_MultiResImages.SetupDravaNor_dark_80, ImageListSize.Size80x80);
        il.AddImage(() => Resources_MultiResImages.SetupDravaNor_dark_96, ImageListSize.Size96x96);
        il.AddImage(() => Resources_MultiResImages.SetupDravaNor_dark_128, ImageListSize.Size128x128);
        il.AddImage(() => Resources_MultiResImages.SetupDravaNor_dark_256, ImageListSize.Size256x256);
        // Five entries, one per size node, matching the count of every other list in this file.
        return il;
    }))();
    /// <summary>
    /// The three Layout wizard lists (Bottom, DetailRight, NoDetail) each cache in their own
    /// _layout…_wizard_dark field.
    /// </summary>
    public static ImageList LayoutBottomWizardDark => _layoutBottom_wizard_dark ??= ((Func<ImageList>)(() =>
    {
        ImageList il = new();
        il.AddImage(() => Resources_MultiResImages.LayoutBottom_wizard_dark_128, ImageListSize.Size128x128);
        il.AddImage(() => Resources_MultiResImages.LayoutBottom_wizard_dark_256, ImageListSize.Size256x256);
        il.AddImage(() => Resources_MultiResImages.LayoutBottom_wizard_dark_64, ImageListSize.Size64x64);
        il.AddImage(() => Resources_MultiResImages.LayoutBottom_wizard_dark_80, ImageListSize.Size80x80);
        il.AddImage(() => Resources_MultiResImages.LayoutBottom_wizard_dark_96, ImageListSize.Size96x96);
        return il;
    }))();
    public static ImageList LayoutDetailRightWizardDark => _layoutDetailRight_wizard_dark ??= ((Func<ImageList>)(() =>
    {
        ImageList il = new();
        il.AddImage(() => Resources_MultiResImages.LayoutDetailRight_wizard_dark_128, ImageListSize.Size128x128);
        il.AddImage(() => Resources_MultiResImages.LayoutDetailRight_wizard_dark_256, ImageListSize.Size256x256);
        il.AddImage(() => Resources_MultiResImages.LayoutDetailRight_wizard_dark_64, ImageListSize.Size64x64);
        il.AddImage(() => Resources_MultiResImages.LayoutDetailRight_wizard_dark_80, ImageListSize.Size80x80);
        il.AddImage(() => Resources_MultiResImages.LayoutDetailRight_wizard_dark_96, ImageListSize.Size96x96);
        return il;
    }))();
    /// <summary>
    /// Lazy list for the LayoutNoDetail wizard images.
    /// </summary>
    public static ImageList LayoutNoDetailWizardDark => _layoutNoDetail_wizard_dark ??= ((Func<ImageList>)(() =>
    {
        ImageList il = new();
        il.AddImage(() => Resources_MultiResImages.LayoutNoDetail_wizard_dark_128, ImageListSize.Size128x128);
        il.AddImage(() => Resources_MultiResImages.LayoutNoDetail_wizard_dark_256, ImageListSize.Size256x256);
        il.AddImage(() => Resources_MultiResImages.LayoutNoDetail_wizard_dark_64, ImageListSize.Size64x64);
        il.AddImage(() => Resources_MultiResImages.LayoutNoDetail_wizard_dark_80, ImageListSize.Size80x80);
        il.AddImage(() => Resources_MultiResImages.LayoutNoDetail_wizard_dark_96, ImageListSize.Size96x96);
        return il;
    }))();
    /// <summary>
    /// Lazy list for the PGPCreate dark images, built on first read into _pGPCreate_dark.
    /// </summary>
    public static ImageList PGPCreateDark => _pGPCreate_dark ??= ((Func<ImageList>)(() =>
    {
        ImageList il = new();
        il.AddImage(() => Resources_MultiResImages.PGPCreate_dark_128, ImageListSize.Size128x128);
        il.AddImage(() => Resources_MultiResImages.PGPCreate_dark_256, ImageListSize.Size256x256);
        il.AddImage(() => Resources_MultiResImages.PGPCreate_dark_64, ImageListSize.Size64x64);
        il.AddImage(() => Resources_MultiResImages.PGPCreate_dark_80, ImageListSize.Size80x80);
        il.AddImage(() => Resources_MultiResImages.PGPCreate_dark_96, ImageListSize.Size96x96);
        return il;
    }))();
    /// <summary>
    /// Lazy list for the PGPImport dark images, built on first read into _pGPImport_dark.
    /// </summary>
    public static ImageList PGPImportDark => _pGPImport_dark ??= ((Func<ImageList>)(() =>
    {
        ImageList il = new();
        il.AddImage(() => Resources_MultiResImages.PGPImport_dark_128, ImageListSize.Size128x128);
        il.AddImage(() => Resources_MultiResImages.PGPImport_dark_256, ImageListSize.Size256x256);
        il.AddImage(() => Resources_MultiResImages.PGPImport_dark_64, ImageListSize.Size64x64);
        il.AddImage(() => Resources_MultiResImages.PGPImport_dark_80, ImageListSize.Size80x80);
        il.AddImage(() => Resources_MultiResImages.PGPImport_dark_96, ImageListSize.Size96x96);
        return il;
    }))();
    /// <summary>
    /// The two Privacy lists that close the class (Balanced and Convenience) keep the same 128,
    /// 256, 64, 80, 96 registration order.
    /// </summary>
    public static ImageList PrivacyBalancedDark => _privacyBalanced_dark ??= ((Func<ImageList>)(() =>
    {
        ImageList il = new();
        il.AddImage(() => Resources_MultiResImages.PrivacyBalanced_dark_128, ImageListSize.Size128x128);
        il.AddImage(() => Resources_MultiResImages.PrivacyBalanced_dark_256, ImageListSize.Size256x256);
        il.AddImage(() => Resources_MultiResImages.PrivacyBalanced_dark_64, ImageListSize.Size64x64);
        il.AddImage(() => Resources_MultiResImages.PrivacyBalanced_dark_80, ImageListSize.Size80x80);
        il.AddImage(() => Resources_MultiResImages.PrivacyBalanced_dark_96, ImageListSize.Size96x96);
        return il;
    }))();
    /// <summary>
    /// Last lazy list, built from PrivacyConvenience_dark_* resources and cached in
    /// _privacyConvenience_dark.
    /// </summary>
    public static ImageList PrivacyConvenienceDark => _privacyConvenience_dark ??= ((Func<ImageList>)(() =>
    {
        ImageList il = new();
        il.AddImage(() => Resources_MultiResImages.PrivacyConvenience_dark_128, ImageListSize.Size128x128);
        il.AddImage(() => Resources_MultiResImages.PrivacyConvenience_dark_256, ImageListSize.Size256x256);
        il.AddImage(() => Resources_MultiResImages.PrivacyConvenience_dark_64, ImageListSize.Size64x64);
        il.AddImage(() => Resources_MultiResImages.PrivacyConvenience_dark_80, ImageListSize.Size80x80);
        il.AddImage(() => Resources_MultiResImages.PrivacyConvenience_dark_96, ImageListSize.Size96x96);
        return il;
    }))();
}
