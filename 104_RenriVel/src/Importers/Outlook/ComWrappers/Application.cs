using System;

namespace RenriVel.Importers.Outlook.ComWrappers
{
	using Outlook = Microsoft.Office.Interop.Outlook;
	using ThisType = RenriVel.Importers.Outlook.ComWrappers.Application;

	/// <summary>
	/// 	Represents the top-level object of the Microsoft Office Outlook COM object model.
	/// 	The Application object includes methods and properties that are common to Outlook
	/// 	Items, Navigation objects, and other members of the Microsoft.Office.Interop.Outlook
	/// 	namespace.
	/// 	
	/// 	The Microsoft.Office.Interop.Outlook.Application object is fundamental to any solution.
	/// 	Microsoft Outlook cannot run without an Application object. Most automation solutions
	/// 	will create a new Application object with which to perform useful work.
	/// </summary>
	internal class Application : RenriVel.Importers.Outlook.ComWrappers.AutoReleaseComObject<Microsoft.Office.Interop.Outlook._Application>
	{
		#region Constructor

		/// <summary>
		/// 	Initializes a new instance of the <see cref="Application"/> class.
		/// </summary>
		/// <remarks>
		/// 	Callers should ensure that they call <see cref="ReleaseComObject"/> when
		/// 	they are done with this object.
		/// </remarks>
		public Application()
			: this(new Outlook.ApplicationClass())
		{
		}

		/// <summary>
		/// 	Initializes a new instance of the <see cref="Application"/> class with
		/// 	the given COM object.
		/// </summary>
		/// <param name='application'>The COM object to wrap.</param>
		/// <remarks>
		/// 	Callers should ensure that they call <see cref="ReleaseComObject"/> when
		/// 	they are done with this object.
		/// </remarks>
		public Application(Outlook._Application application)
			: base(application)
		{
		}

		#endregion

		#region Properties

		/// <summary>
		/// 	Gets release version (eg. 2007)
		/// </summary>
		public string Version
		{
			get
			{
				return ComObject.Version;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// 	Returns a NameSpace object of the specified type.
		/// </summary>
		/// <param name='type'>
		/// 	A string corresponding to a NameSpace Type. Currently the only supported value
		/// 	is "MAPI".
		/// </param>
		public NameSpace GetNamespace(string type)
		{
			// Each call returns a new wrapper around a new COM reference.
			return new NameSpace(ComObject.GetNamespace(type));
		}

		public void GetNewNickNames(ref object pvar)
		{
			// pvar is passed by reference to Outlook and comes back holding whatever it writes.
			ComObject.GetNewNickNames(ref pvar);
		}

		public bool IsSearchSynchronous(string lookInFolders)
		{
			return ComObject.IsSearchSynchronous(lookInFolders);
		}

		/// <summary>
		/// 	Closes a running Outlook instance
		/// </summary>
		public void Quit()
		{
			// Closes the Outlook instance this object is bound to, including one the user already
			// had open when the constructor attached to it.
			ComObject.Quit();
		}
		#endregion
	}
}
