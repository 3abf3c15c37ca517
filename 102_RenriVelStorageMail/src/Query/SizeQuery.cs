/*
 * Range condition on the size property. Min and Max are stored as given, with no ordering check
 * between them. Two queries are equal exactly when both bounds match, which is consistent with the
 * hash.
 */
using System;
using System.Collections.Generic;
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Mail.Query
{
    public class SizeQuery : QueryCondition
    {
        public SizeQuery(ulong minValue, ulong maxValue)
        {
            Min = minValue;
            Max = maxValue;
        }

        public ulong Min { get; private set; }

        public ulong Max { get; private set; }

        protected override IEnumerable<string> GetUsedPropertyNames()
        {
            yield return "size";
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(Min, Max);
        }

        public override bool Equals(object obj)
        {
            return obj is SizeQuery s && s.Max == Max && s.Min == Min;
        }
    }
}
