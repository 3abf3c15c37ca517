/*
 * Query matching the "uniqueId" field against the Guid converted to its default string form.
 */
using System;
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Template.Query
{
    /// <summary>
    /// 表示通用唯一标识符查询类
    /// </summary>
    public class UniqueIdQuery : FieldQuery<String>
    {
        public UniqueIdQuery(Guid uniqueId) : base("uniqueId", uniqueId.ToString())
        {
        }
    }
}
