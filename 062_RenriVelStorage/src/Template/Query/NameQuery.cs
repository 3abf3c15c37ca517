/*
 * Query that matches the "name" field against the given string value through FieldQuery.
 */
using System;
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Template.Query
{
    /// <summary>
    /// 表示名查询类
    /// </summary>
    public class NameQuery : FieldQuery<String>
    {
        public NameQuery(String name) : base("name", name)
        {
        }
    }
}
