/*
 * Subclass of CategoryRelation that passes everything to the base constructors.
 */
using System;
using RenriVel.Storage.Category.Data;
using RenriVel.Storage.Data;
using RenriVel.Categories;

namespace RenriVel.Storage.Data.SQLite
{
	internal class DbCategoryRelation : CategoryRelation
	{
        public DbCategoryRelation(ulong oid, CategoryRelation item)
            : base(oid, item)
        {
        }

		public DbCategoryRelation(ulong oid, ulong parentOid, CategoryParentTypes parentType, ICategoryRepositoryItem category, CategoryRelationshipFlags flags) : base(oid, parentOid, parentType, category, flags)
		{
			
		}

        /// <summary>
        /// Returns a plain CategoryRelation with oid 0, not a DbCategoryRelation, so the copy
        /// carries no stored identity.
        /// </summary>
        public override IRepositoryItem Copy()
        {
            return new CategoryRelation(0, ParentOid, ParentType, Category, Flags);
        }
	}
}
