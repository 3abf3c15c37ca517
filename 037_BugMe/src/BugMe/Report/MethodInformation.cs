using System;
using System.Collections.Generic;
using System.Reflection;

namespace BugMe.Report
{
	/// <summary>
	/// Conatins information about a method.
	/// </summary>
	public class MethodInformation
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MethodInformation"/> class.
		/// </summary>
		/// <param name="method">The method.</param>
		public MethodInformation(MethodBase method)
		{
			// Module name is always read; it is the only value stored before the token read that
			// can fail.
			this.ModuleName = method.Module.Name;
			
			try
			{
				// The token getter can throw for methods without metadata; in that case it stays
				// zero.
				this.MetadataToken = method.MetadataToken;
			}
			catch
			{
				// some method don't have metadata.
			}

			// Global module methods have no declaring type, so DeclaringType stays null.
			if (method.DeclaringType != null)
				this.DeclaringType = new TypeInformation(method.DeclaringType);
			this.MethodName = method.Name;
			
			// Only closed or open generic MethodInfo values record arguments; constructors never
			// do, and in that case GenericArguments stays null.
			if (method is MethodInfo info && info.IsGenericMethod)
			{
				var list = new List<TypeInformation>();
				foreach (Type type in info.GetGenericArguments())
					list.Add(new TypeInformation(type));
				this.GenericArguments = list.ToArray();
			}

			var lstparam = new List<ParameterInformation>();
			foreach (ParameterInfo param in method.GetParameters())
				lstparam.Add(new ParameterInformation(param));
			this.Parameters = lstparam.ToArray();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MethodInformation"/> class.
		/// </summary>
		/// <param name="moduleName">Name of the module (including file extension) where the method is defined.</param>
		/// <param name="metadataToken">The method's metadata token. This may be zero.</param>
		/// <param name="declaringType">The method's declaring type. This may be <see langword="null"/>.</param>
		/// <param name="methodName">The method's name.</param>
		/// <param name="genericArguments">Generic arguments of the method. This may be zero or <see langword="null"/>.</param>
		/// <param name="parameters">Parameters of the method. This may be zero or <see langword="null"/>.</param>
		public MethodInformation(string? moduleName, int metadataToken, TypeInformation declaringType, string methodName, IEnumerable<TypeInformation>? genericArguments, IEnumerable<ParameterInformation>? parameters)
		{
			// Module name, token and declaring type are taken as given; only methodName is
			// checked.
			this.ModuleName = moduleName;
			this.MetadataToken = metadataToken;
			this.DeclaringType = declaringType;
			this.MethodName = methodName ?? throw new ArgumentNullException("methodName");

			// A null sequence leaves the array null rather than empty; consumers must check before
			// enumerating.
			if (genericArguments != null)
				this.GenericArguments = new List<TypeInformation>(genericArguments).ToArray();
			
			if (parameters != null)
				this.Parameters = new List<ParameterInformation>(parameters).ToArray();
		}

		/// <summary>
		/// Gets name of the module where the method is defined.
		/// </summary>
		public string? ModuleName { get; }

		/// <summary>
		/// Gets the method's metadata token.
		/// </summary>
		public int MetadataToken { get; }

		/// <summary>
		/// Gets the method's declaring type. This may be <see langword="null"/>.
		/// </summary>
		public TypeInformation DeclaringType { get; }

		/// <summary>
		/// Gets the method's name.
		/// </summary>
		public string MethodName { get; }

		/// <summary>
		/// Gets the generic arguments of the method.
		/// </summary>
        public TypeInformation[] GenericArguments { get; }

		/// <summary>
		/// Gets the parameters of the method.
		/// </summary>
		public ParameterInformation[] Parameters { get; }
	}
}
