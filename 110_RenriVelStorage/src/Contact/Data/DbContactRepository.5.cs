/*
 * Translates contact search conditions into SQL WHERE fragments and checks contact items before
 * the base repository stores them. FindCallback tests the query's runtime type branch by branch
 * and returns a condition that limits "id" through subqueries over the contact's child tables
 * (addresses, emails, IM, phones, homepages) and their full-text indexes. Search text is
 * normalised with ProcessFulltext and has its quotes doubled by EscapeLiteral before it is placed
 * inside a MATCH literal. Queries that no branch handles go to the base callback. Validate adds a
 * version rule ahead of the base checks.
 */
using RenriVel.Storage.Query;
using System;
using RenriVel.Contact;
using RenriVel.Storage.Contact.Query;
using RenriVel.Storage.Data;
using System.Buffers;
using System.Collections.Concurrent;

namespace RenriVel.Storage.Contact.Data;

public partial class DbContactRepository : DbItemRepository<IContactRepositoryItem>
{
    /// <summary>
    /// Returns plain strings, which convert implicitly to RewrittenCondition. The first branch
    /// whose type test succeeds decides the result.
    /// </summary>
    protected override RewrittenCondition FindCallback(QueryCondition query, QueryContext context)
    {
        // With identifier filtering on, this suffix is appended to the direct column comparisons
        // so that the child row's parentId must equal the outer ContactItems row's id. Otherwise
        // nothing is appended.
        var queryContextString = context.UsesIdentifierFiltering ? " AND \"parentId\"=ContactItems.\"id\"" : string.Empty;

        // Takes both a plain NameQuery and any field query that NameQuery treats as enclosed. The
        // enclosed form is read as FieldQuery<string>, and its Name picks the index column.
        if (query is NameQuery || NameQuery.IsEnclosedQuery(query))
        {
            QueryMatchType matchType = ((IMatchQuery)query).Match;
            var value = query is NameQuery nq ? nq.Name : ((FieldQuery<string>)query).Value;
            // Only contains and exact matches use the full-text index. Any other match type leaves
            // this if-chain without a result and goes on to the checks below it, and finally to
            // the base callback.
            if (matchType is QueryMatchType.MatchContains or QueryMatchType.MatchExact)
            {
                // Double quotes are removed first. The exact flag is true only for MatchExact.
                var fulltext = ProcessFulltext(value.Replace("\"", ""), matchType == QueryMatchType.MatchExact, true);
                if (string.IsNullOrEmpty(fulltext))
                {
                    // When nothing searchable remains, an always-true condition is returned, so
                    // the name filter does not narrow the results.
                    return "1=1";
                }
                // Using the table name "NameIndex" as the MATCH column searches every indexed
                // column. An enclosed field query searches only its own column.
                return string.Format("\"id\" IN (SELECT rowid from \"NameIndex\" WHERE \"{0}\" MATCH '{1}')",
                                     query is NameQuery ? "NameIndex" : ((FieldQuery<string>)query).Name,
                                     EscapeLiteral(fulltext));
            }
        }
        else if (query is AddressQuery || AddressQuery.IsEnclosedQuery(query))
        {
            var matchType = ((IMatchQuery)query).Match;
            var value = query is AddressQuery nq ? nq.Address : ((FieldQuery<string>)query).Value;
            if (matchType is QueryMatchType.MatchContains or QueryMatchType.MatchExact)
            {
                // For a field query, a "Name:" prefix inside the literal limits the FTS match to
                // that column. A plain AddressQuery has no prefix and searches all columns.
                return string.Format("\"id\" IN (SELECT \"parentId\" FROM \"ContactAddresses\" WHERE \"id\" IN ( SELECT \"rowid\" from \"ContactAddressIndex\" WHERE \"ContactAddressIndex\" MATCH '{0}{1}' ))",
                            query is AddressQuery ? "" : ((FieldQuery<string>)query).Name + ":",
                            EscapeLiteral(ProcessFulltext(value, matchType == QueryMatchType.MatchExact, true)));
            }

            // Other match types on a field query compare the named ContactAddresses column
            // directly. A plain AddressQuery with such a match type returns nothing here.
            if (query is not AddressQuery)
            {
                return string.Format("\"id\" IN (SELECT \"parentId\" from \"ContactAddresses\" WHERE \"{3}\"{0}{1}{2})",
                            GetQueryOperator((FieldQuery<String>)query),
                            GetQueryOperand((FieldQuery<String>)query),
                            queryContextString,
                            ((FieldQuery<String>)query).Name);
            }
        }
        else if (query is MailQuery || query is Query.MailAddressQuery || query is MailNameQuery)
        {
            var matchType = ((IMatchQuery)query).Match;
            var value = query is MailQuery ? ((MailQuery)query).Name : ((FieldQuery<string>)query).Value;
            if (matchType == QueryMatchType.MatchExact || matchType == QueryMatchType.MatchContains)
            {
                return string.Format("\"id\" IN (SELECT \"parentId\" from \"ContactEmails\" WHERE id IN (SELECT \"rowid\" from \"ContactEmailIndex\" WHERE \"ContactEmailIndex\" MATCH '{0}{1}' ))",
                            query is MailQuery ? "" : ((FieldQuery<string>)query).Name + ":",
                            EscapeLiteral(ProcessFulltext(value, matchType == QueryMatchType.MatchExact, true)));
            }
            else if (query is not MailQuery)
            {
                // For match types other than exact or contains, the email column is compared with
                // the query's operator and operand.
                return string.Format("\"id\" IN (SELECT \"parentId\" from \"ContactEmails\" WHERE \"email\"{0}{1}{2})",
                            GetQueryOperator((FieldQuery<String>)query),
                            GetQueryOperand((FieldQuery<String>)query),
                            queryContextString);
            }
        }
        else
        {
            var imUinQuery = query as ImUinQuery;
            if (imUinQuery != null)
            {
                // The comparison uses COLLATE NOCASE, so uin values match regardless of letter
                // case.
                return string.Format("\"id\" IN (SELECT \"parentId\" from \"ContactIM\" WHERE \"uin\"{0}{1}{2} COLLATE NOCASE)",
                            GetQueryOperator(imUinQuery), GetQueryOperand(imUinQuery), queryContextString);
            }
            var specificIdQuery = query as SpecificIdQuery;
            if (specificIdQuery != null)
            {
                // Gives the same fragment as ImSpecificUinQuery below.
                return string.Format("\"id\" IN (SELECT \"parentId\" from \"ContactIM\" WHERE \"specificUin\"{0}{1}{2} COLLATE NOCASE)",
                            GetQueryOperator(specificIdQuery), GetQueryOperand(specificIdQuery), queryContextString);
            }
            var imNameQuery = query as ImNameQuery;
            if (imNameQuery != null)
            {
                if (imNameQuery.Match == QueryMatchType.MatchExact || imNameQuery.Match == QueryMatchType.MatchContains)
                {
                    return string.Format("\"id\" IN (SELECT \"parentId\" from \"ContactIM\" WHERE \"id\" IN (SELECT \"rowid\" from \"ContactIMIndex\" WHERE \"ContactIMIndex\" MATCH '{0}{1}' ))",
                                imNameQuery.Name + ":",
                                EscapeLiteral(ProcessFulltext(imNameQuery.Value, imNameQuery.Match == QueryMatchType.MatchExact, true)));
                }
                return string.Format("\"id\" IN (SELECT \"parentId\" from \"ContactIM\" WHERE \"displayName\"{0}{1}{2})",
                                GetQueryOperator(imNameQuery), GetQueryOperand(imNameQuery), queryContextString);
            }
            var imContactTypeQuery = query as ImContactTypeQuery;
            if (imContactTypeQuery != null)
            {
                // Selects contacts with an IM row whose named column shares at least one bit with
                // Value. For example, Value 6 matches a stored 2 or 4 but not 1.
                return $"\"id\" IN (SELECT \"parentId\" FROM \"ContactIM\" WHERE (\"{imContactTypeQuery.Name}\" & {imContactTypeQuery.Value}))";
            }
            var imSpecificUinQuery = query as ImSpecificUinQuery;
            if (imSpecificUinQuery != null)
            {
                return string.Format("\"id\" IN (SELECT \"parentId\" from \"ContactIM\" WHERE \"specificUin\"{0}{1}{2} COLLATE NOCASE)",
                            GetQueryOperator(imSpecificUinQuery), GetQueryOperand(imSpecificUinQuery), queryContextString);
            }

            PhoneQuery? tpq = query as PhoneQuery;
            if (tpq != null)
            {
                return string.Format("\"id\" IN (SELECT \"parentId\" from \"ContactTelephones\" WHERE \"telephone\"{0}{1}{2})",
                        GetQueryOperator(tpq), GetQueryOperand(tpq), queryContextString);
            }

            HomepageQuery? hpq = query as HomepageQuery;
            if (hpq != null)
            {
                // Also requires that purpose starts with the query's Purpose text, using a LIKE
                // prefix pattern.
                return string.Format("\"id\" IN (SELECT \"parentId\" from \"ContactHomepages\" WHERE \"url\"{0}{1}{2} AND \"purpose\" LIKE '{3}%')",
                        GetQueryOperator(hpq), GetQueryOperand(hpq), queryContextString, EscapeLiteral(Convert.ToString(hpq.Purpose)));
            }

            if (query is NonUploadedAndMarkedForDeleteQuery)
            {
                return "\"id\" IN (SELECT \"id\" FROM NonUploadedAndMarkedForDeleteContactItems)";
            }

            if (query is EmptyPrimaryEmailQuery)
            {
                // Offset 0 selects the contact's top-ranked email, and IS NULL holds when no such
                // row exists. The condition is therefore true only for contacts with no email rows
                // at all.
                return XthEmailQuery("id", 0);
            }
        }

        DayOfTheYearQuery? dtq = query as DayOfTheYearQuery;
        // Checked after the if-chain, so it applies only when no earlier branch returned.
        // Date-of-the-year queries compare a stored day number, so the year is ignored.
        if (dtq != null && dtq.IsDateOfTheYear)
        {
            // minInclusive is the operator applied against Max (the upper bound), and maxInclusive
            // is the one applied against Min.
            var minInclusive = dtq.Inclusive ? "<=" : "<";
            var maxInclusive = dtq.Inclusive ? ">=" : ">";
            if (dtq.Min == DateTime.MinValue)
            {
                if (dtq.Max == DateTime.MaxValue)
                {
                    // A stored value above 0 means the date is set. With both ends open, any set
                    // date matches.
                    return "\"" + dtq.FieldName + "\" > 0";
                }
                else
                {
                    return string.Format("\"{0}\" > 0 AND \"{0}Day\" {1} {2}", dtq.FieldName,
                                minInclusive,
                                DayOfTheYearQuery.DateTimeToDayOfTheYear(dtq.Max));
                }
            }
            else if (dtq.Max == DateTime.MaxValue)
            {
                return string.Format("\"{0}\" > 0 AND \"{0}Day\" {1} {2}", dtq.FieldName,
                                maxInclusive,
                                DayOfTheYearQuery.DateTimeToDayOfTheYear(dtq.Min));
            }

            // When Max is on or after Min (for example Mar 1 to Mar 31), AND keeps the days
            // between them. When Max is earlier (for example Min Dec 20, Max Jan 10 of the same
            // year), the range wraps past the year end: OR gives day <= day(Jan 10) or day >=
            // day(Dec 20).
            var filler = dtq.Max >= dtq.Min ? "AND" : "OR";
            return string.Format("\"{0}\" > 0 AND (\"{0}Day\" {2} {3} {1} \"{0}Day\" {4} {5})", dtq.FieldName, filler,
                    minInclusive, DayOfTheYearQuery.DateTimeToDayOfTheYear(dtq.Max)
                    , maxInclusive, DayOfTheYearQuery.DateTimeToDayOfTheYear(dtq.Min));
        }

        CommentQuery? cq = query as CommentQuery;
        if (cq != null)
        {
            string value = cq.Value;
            // Exact and starts-with use the exact flag; contains and not-contains do not. Any
            // other match type throws NotImplementedException.
            switch (cq.Match)
            {
                case QueryMatchType.MatchExact:
                case QueryMatchType.MatchStartsWith:
                    value = ProcessFulltext(value, true, true);
                    break;
                case QueryMatchType.MatchContains:
                case QueryMatchType.MatchNotContains:
                    value = ProcessFulltext(value, false, true);
                    break;
                default:
                    throw new NotImplementedException();
            }
            // The plainTextComment: prefix limits the FTS match to that column.
            return string.Format("\"id\" IN (SELECT \"ROWID\" FROM CommentIndex WHERE CommentIndex MATCH 'plainTextComment:{0}')", EscapeLiteral(value));
        }

        if (query is WithEmailAddressQuery)
        {
            // Existence test: the contact has at least one row in the child table. The next two
            // branches do the same for phones and addresses.
            return string.Format("\"id\" IN (SELECT DISTINCT(parentId) FROM ContactEmails)");
        }
        if (query is WithPhoneNumberQuery)
        {
            return string.Format("\"id\" IN (SELECT DISTINCT(parentId) FROM ContactTelephones)");
        }
        if (query is WithAddressQuery)
        {
            return string.Format("\"id\" IN (SELECT DISTINCT(parentId) FROM ContactAddresses)");
        }

        // Every query type not handled above goes to the base repository's translation.
        return base.FindCallback(query, context);
    }

    private static string EscapeLiteral(string? value)
    {
        // Doubles single quotes so the value can sit inside a single-quoted SQL literal; for
        // example, O'Neil becomes O''Neil. Null becomes an empty string.
        return value?.Replace("'", "''") ?? string.Empty;
    }

    /// <summary>
    /// Builds a correlated subquery that takes the given column from the contact's email at
    /// position offset. Emails are ranked primary first, then by purpose prefix (EMAIL_ above WORK_
    /// above HOME_ above the rest), then by purpose text. LIMIT offset,1 picks one row, so offset 1
    /// means the second email, and the result is tested with IS NULL.
    /// </summary>
    string XthEmailQuery(string field, int offset)
    {
        string isNholder = "IS NULL";
        string optNotholder = string.Empty;

        return string.Format("((SELECT \"{0}\" FROM \"ContactEmails\" WHERE \"parentId\"=\"ContactItems\".\"id\" ORDER BY \"isPrimary\" DESC," +
                "  CASE WHEN \"purpose\" LIKE 'EMAIL_%' THEN 3 WHEN \"purpose\" LIKE 'WORK_%' THEN 2 WHEN \"purpose\" LIKE 'HOME_%' THEN 1 ELSE 0 END DESC," +
                " \"purpose\" ASC LIMIT {1},1 )) {2} {3}", field, offset, isNholder, optNotholder);
    }

    protected override void Validate(IContactRepositoryItem item)
    {
        // An item with a non-empty unique id must carry a VersionId unless OldFolderId is
        // non-zero. Otherwise it is rejected before the base validation runs.
        if (!string.IsNullOrEmpty(item.UniqueId?.StringValue) && item.VersionId == null && item.OldFolderId == 0)
        {
            throw new ArgumentException("versionId is NULL");
        }

        base.Validate(item);
    }
}
