/*
 * Creates NetworkAvailabilityEventArgs, whose bool constructor is non-public: the static
 * constructor finds that constructor by reflection once and compiles an expression tree that calls
 * it, so each Create is a plain delegate call rather than a reflective invoke.
 */
using System;
using System.Linq.Expressions;
using System.Net.NetworkInformation;

namespace RenriVel.Net
{
	public static class NetworkAvailabilityEventArgsFactory
	{
		private static readonly Func<bool, NetworkAvailabilityEventArgs> factory;

		static NetworkAvailabilityEventArgsFactory()
		{
			var constructor = typeof(NetworkAvailabilityEventArgs).GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, new[] { typeof(bool) }, null);
			var isAvailable = Expression.Parameter(typeof(bool), "isAvailable");
			factory = Expression.Lambda<Func<bool, NetworkAvailabilityEventArgs>>(Expression.New(constructor, isAvailable), isAvailable).Compile();
		}

		public static NetworkAvailabilityEventArgs Create(bool isAvailable) => factory(isAvailable);
	}
}
