/*
 * Yay counts each call and prints YAY; as a MarshalByRefObject, callers in other app domains reach
 * it by reference.
 */
using System;

namespace RenriVel.Interop
{
    public class DelegateHandler : MarshalByRefObject
    {
        private int callCount;

        public void Yay()
        {
            callCount++;
            Console.WriteLine("YAY");
        }
    }
}
