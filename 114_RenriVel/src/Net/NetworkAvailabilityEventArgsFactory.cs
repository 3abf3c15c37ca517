using System;
using System.Linq.Expressions;
using System.Net.NetworkInformation;
using System.Reflection;

namespace RenriVel.Net {
    /// <summary>
    /// Due to <see cref="NetworkAvailabilityEventArgs"/> constructor being not accessible,
    /// this factory will create and invoke the delegate of <see cref="NetworkAvailabilityEventArgs"/> constructor
    /// </summary>
    public static class NetworkAvailabilityEventArgsFactory {
        private static readonly Func<bool, NetworkAvailabilityEventArgs> factory;

        static NetworkAvailabilityEventArgsFactory() {
            // The constructor is non-public. If it is not found, ctr is null and Expression.New
            // throws, which makes the type initializer fail.
            var ctr = typeof(NetworkAvailabilityEventArgs).GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance,
                null, new[] { typeof(bool) }, null);
            var isAvailableParam = Expression.Parameter(typeof(bool), "isAvailable");
            var newExpr = Expression.New(ctr, isAvailableParam);
            var factoryExpr = Expression.Lambda<Func<bool, NetworkAvailabilityEventArgs>>(newExpr, isAvailableParam);
            // The expression is compiled once, so each Create call avoids reflection invoke
            // overhead.
            factory = factoryExpr.Compile();
        }

        public static NetworkAvailabilityEventArgs Create(bool isAvailable) => factory(isAvailable);
    }
}
