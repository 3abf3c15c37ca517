/*
 * Defines the row type that ScratchPad stores: one record whose meaning depends on ScratchType,
 * with FieldNames giving the column names used when a subset of fields is written or rows are
 * sorted.
 */
namespace RenriVel.Mac.Spotlight {
    // Imports
    using System;
    using RenriVel;
    using RenriVel.Storage.Data;
    
    
    public class ScratchPadItem : RenriVel.Storage.Data.RepositoryItem, IScratchPadItem, IRepositoryItem {
        
        #region Fields
        
        /// <summary>
        /// Column names given to the repository, such as the field list passed to Modify and the
        /// sort column for the deferred queues; Oid maps to the id column.
        /// </summary>
        public static class FieldNames {
            
            public const string Oid = @"id";
            
            public const string AccountId = @"accountId";
            
            public const string ScratchType = @"scratchType";
            
            public const string ItemType = @"itemType";
            
            public const string SubType = @"subType";
            
            public const string UlongValue = @"ulongValue";
            
            public const string StringValue = @"stringValue";
        }
        #endregion
        
        #region Properties
        
        public string AccountId {
            get;
            set;
        }
        
        public ScratchType ScratchType {
            get;
            set;
        }
        
        /// <summary>
        /// Enables storing item's type.
        /// </summary>
        public ItemType ItemType {
            get;
            set;
        }
        
        /// <summary>
        /// Enables storing operation type
        /// </summary>
        public SubType SubType {
            get;
            set;
        }
        
        /// <summary>
        /// Enables storing associated item Oid.
        /// </summary>
        public ulong UlongValue {
            get;
            set;
        }
        
        /// <summary>
        /// Enables storing custom string value.
        /// </summary>
        public string StringValue {
            get;
            set;
        }
        
        #endregion
        
        #region Constructors
        
        /// <summary>
        /// The oid goes to RepositoryItem; ScratchPad passes 0 for rows it has not stored yet.
        /// </summary>
        public ScratchPadItem(ulong oid) : 
                base(oid) {
        }
        #endregion
        
        #region Methods
        
        /// <summary>
        /// Copies every scratch field but not the oid: the copy is built with oid 0, so it carries
        /// the values without the source's stored identity.
        /// </summary>
        public override IRepositoryItem Copy()
        {
            return new ScratchPadItem(0) {
                    AccountId = AccountId,
                    ScratchType = ScratchType,
                    ItemType = this.ItemType,
                    SubType = this.SubType,
                    UlongValue = this.UlongValue,
                    StringValue = this.StringValue
                };
        }
        
        /// <summary>
        /// SubType is shown as OpType and a null StringValue as empty text, while a null AccountId
        /// appears as empty quotes.
        /// </summary>
        public override string ToString()
        {
            return $"Type={ScratchType}, [AccId=\"{AccountId}\", ItemType=\"{this.ItemType}\", OpType=\"{this.SubType}\", UlVal={this.UlongValue}, StrVal={this.StringValue ?? ""}]";
        }       
        #endregion
    }
}
