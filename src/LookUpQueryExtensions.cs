/*
 * Parses the optional query clauses of a lookup domain: the Aggregate, GroupBy, Select, Where and
 * OrderBy children, each into its own object that stays empty when the child is absent. Aggregate
 * and GroupBy validate their columns and collect problems in their own Errors, which are copied
 * into this object's list. Select, Where and OrderBy are not merged. Aggregate columns parse the
 * function name with the same strict enum check used for lookupType.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Silver.Models.EditModel.Lookup;

namespace Silver.Configuration
{
    [Serializable()]
    public class LookUpQueryExtensions
    {
        LookUpQueryExtensionsWhere where = new LookUpQueryExtensionsWhere();
        LookUpQueryExtensionsSelect select = new LookUpQueryExtensionsSelect();
        LookUpQueryExtensionsOrderBy orderBy = new LookUpQueryExtensionsOrderBy();

        Core.Errors errors = new Silver.Core.Errors();

        LookUpQueryExtensionsAggregate aggregate = new LookUpQueryExtensionsAggregate();

        private LookUpQueryExtensionsGroupBy groupBy = new LookUpQueryExtensionsGroupBy();

        public LookUpQueryExtensions()
        {
        }

        /// <summary>
        /// A null node leaves every clause empty and, unlike the other readers, adds no error.
        /// </summary>
        public LookUpQueryExtensions(XmlNode? nodConfig)
        {
            if (nodConfig is not null)
            {
                // An exception from any child stops the rest, so clauses read later keep their
                // empty defaults; for example, if building Select throws, Where and OrderBy are
                // never read.
                try
                {
                    var aggregateNode = nodConfig.SelectSingleNode("Aggregate");
                    if (aggregateNode != null)
                    {
                        this.aggregate = new LookUpQueryExtensionsAggregate(aggregateNode);
                        this.errors.AddRange(this.aggregate.Errors);
                    }
                    var groupByNode = nodConfig.SelectSingleNode("GroupBy");
                    if (groupByNode != null)
                    {
                        this.groupBy = new LookUpQueryExtensionsGroupBy(groupByNode);
                        this.errors.AddRange(this.groupBy.Errors);
                    }
                    if (nodConfig.SelectSingleNode("Select") is not null)
                    {
                        this.select = new LookUpQueryExtensionsSelect(nodConfig.SelectSingleNode("Select"));
                    }
                    if (nodConfig.SelectSingleNode("Where") is not null)
                    {
                        this.where = new LookUpQueryExtensionsWhere(nodConfig.SelectSingleNode("Where"));
                    }
                    if (nodConfig.SelectSingleNode("OrderBy") is not null)
                    {
                        this.orderBy = new LookUpQueryExtensionsOrderBy(nodConfig.SelectSingleNode("OrderBy"));
                    }
                }
                catch (Exception ex)
                {
                    this.errors.Add(new Core.Error($"Error reading LookUpQueryExtensions: {ex.Message}"));
                }
            }
        }
        public Core.Errors Errors
        {
            get { return errors; }
            set { errors = value; }
        }
        public LookUpQueryExtensionsSelect Select
        {
            get { return select; }
            set { select = value; }
        }

        public LookUpQueryExtensionsAggregate Aggregate
        {
            get { return aggregate; }
            set { aggregate = value; }
        }

        public LookUpQueryExtensionsGroupBy GroupBy
        {
            get { return groupBy; }
            set { groupBy = value; }
        }

        public LookUpQueryExtensionsWhere Where
        {
            get { return where; }
            set { where = value; }
        }
        public LookUpQueryExtensionsOrderBy OrderBy
        {
            get { return orderBy; }
            set { orderBy = value; }
        }
    }

    [Serializable()]
    public class LookUpQueryExtensionsAggregate
    {
        public List<LookUpQueryExtensionsAggregateColumn> Columns { get; set; } = new List<LookUpQueryExtensionsAggregateColumn>();

        public Core.Errors Errors { get; } = new Core.Errors();

        public LookUpQueryExtensionsAggregate()
        {
        }

        /// <summary>
        /// Every Column child is parsed and kept even when invalid; problems only go into Errors.
        /// Aliases are compared trimmed and case-insensitively, so "Total" and " total " clash: the
        /// second is still added but reported as a duplicate. Having no Column children at all is
        /// also reported.
        /// </summary>
        public LookUpQueryExtensionsAggregate(XmlNode? node)
        {
            if (node is null)
            {
                this.Errors.Add(new Core.Error("LookUpQueryExtensionsAggregate node not found."));
            }
            else
            {
                var aliases = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

                foreach (XmlNode item in node.SelectNodes("Column")!)
                {
                    var column = new LookUpQueryExtensionsAggregateColumn(item);
                    this.Columns.Add(column);
                    this.Errors.AddRange(column.Errors);

                    if (!string.IsNullOrWhiteSpace(column.Alias) && !aliases.Add(column.Alias!.Trim()))
                    {
                        this.Errors.Add(new Core.Error($"Duplicate aggregate result alias '{column.Alias}'."));
                    }
                }

                if (this.Columns.Count == 0)
                {
                    this.Errors.Add(new Core.Error("Aggregate requires at least one Column."));
                }
            }
        }
    }

    [Serializable()]
    public class LookUpQueryExtensionsAggregateColumn
    {
        /// <summary>
        /// Remains Count when the function attribute is missing or invalid; the error records the
        /// bad text.
        /// </summary>
        public LookupAggregateFunction Function { get; set; } = LookupAggregateFunction.Count;

        public Core.Errors Errors { get; } = new Core.Errors();

        public LookUpQueryExtensionsAggregateColumn()
        {
        }

        public LookUpQueryExtensionsAggregateColumn(XmlNode? node)
        {
            if (node is null)
            {
                this.Errors.Add(new Core.Error("LookUpQueryExtensionsAggregateColumn node not found."));
            }
            else
            {
                // Missing attributes give null rather than throwing, because every read is
                // null-conditional.
                this.FieldName = node.Attributes?["fieldName"]?.Value;
                this.Alias = node.Attributes?["alias"]?.Value;

                string? functionValue = node.Attributes?["function"]?.Value?.Trim();
                // A missing function gives null text, which TryParse rejects. The name comparison
                // rejects numeric text that TryParse and IsDefined would accept, and case is
                // ignored, so "count" matches Count.
                if (Enum.TryParse<LookupAggregateFunction>(functionValue, true, out LookupAggregateFunction parsedFunction)
                    && Enum.IsDefined(typeof(LookupAggregateFunction), parsedFunction)
                    && string.Equals(functionValue, parsedFunction.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    this.Function = parsedFunction;
                }
                else
                {
                    this.Errors.Add(new Core.Error($"Invalid aggregate function '{functionValue}' for column '{this.Alias}'. Expected Count, Sum, Avg, Min or Max."));
                }

                // A blank fieldName is reported first. Otherwise "*" (after trimming) is allowed
                // only with Count; since Function was set above, a failed parse that left Count
                // also passes this check.
                if (string.IsNullOrWhiteSpace(this.FieldName))
                {
                    this.Errors.Add(new Core.Error($"Aggregate column '{this.Alias}' requires fieldName."));
                }
                else if (string.Equals(this.FieldName!.Trim(), "*", StringComparison.Ordinal) && this.Function != LookupAggregateFunction.Count)
                {
                    this.Errors.Add(new Core.Error($"Aggregate column '{this.Alias}': only Count supports fieldName '*'."));
                }

                // Alias is required here and must also be unique within its Aggregate.
                if (string.IsNullOrWhiteSpace(this.Alias))
                {
                    this.Errors.Add(new Core.Error("Aggregate column requires alias."));
                }
            }
        }

        public string? FieldName { get; set; }

        public string? Alias { get; set; }
    }

    [Serializable()]
    public class LookUpQueryExtensionsGroupBy
    {
        public List<LookUpQueryExtensionsGroupByColumn> Columns { get; set; } = new List<LookUpQueryExtensionsGroupByColumn>();

        public Core.Errors Errors { get; } = new Core.Errors();

        public LookUpQueryExtensionsGroupBy()
        {
        }

        /// <summary>
        /// Columns with the same trimmed field name, ignoring case, are kept once: the first wins,
        /// and later ones are skipped without an error, though their own errors were already
        /// merged. Blank field names bypass the check, so every such column is kept. Unlike
        /// Aggregate, having zero columns is not reported.
        /// </summary>
        public LookUpQueryExtensionsGroupBy(XmlNode? node)
        {
            if (node is null)
            {
                this.Errors.Add(new Core.Error("LookUpQueryExtensionsGroupBy node not found."));
            }
            else
            {
                var fieldNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

                foreach (XmlNode item in node.SelectNodes("Column")!)
                {
                    var column = new LookUpQueryExtensionsGroupByColumn(item);
                    this.Errors.AddRange(column.Errors);

                    if (!string.IsNullOrWhiteSpace(column.FieldName) && !fieldNames.Add(column.FieldName!.Trim()))
                    {
                        // For example, "Region" followed by " region " keeps only the first
                        // column.
                        continue;
                    }

                    this.Columns.Add(column);
                }
            }
        }
    }
}
