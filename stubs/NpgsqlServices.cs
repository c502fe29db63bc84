// Stand-in for EntityFramework6.Npgsql, the EF6 provider for PostgreSQL, which no registry here
// serves. Its SQL runs on Npgsql. It knows the store types int4, float8 and text, and writes SQL for
// the command trees that this site's queries and saves make: scan, filter, project, limit,
// comparisons, AND, OR, NOT, IS NULL, Edm.IndexOf, insert, update and delete. Any other expression
// throws NotSupportedException.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.IO;
using System.Linq;
using System.Xml;

namespace Npgsql
{
    public class NpgsqlServices : DbProviderServices
    {
        public static readonly NpgsqlServices Instance = new NpgsqlServices();

        /// <summary>
        /// Returns a fixed token and never opens the connection, unlike the real provider, which
        /// derives the token from the server's version.
        /// </summary>
        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            return "15";
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            return new NpgsqlProviderManifest();
        }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            var command = new NpgsqlCommand();
            foreach (var parameter in commandTree.Parameters)
                AddParameter(command, parameter.Key, parameter.Value, null);
            command.CommandText = new SqlWriter(command).Write(commandTree);
            return CreateCommandDefinition(command);
        }

        internal static string AddParameter(NpgsqlCommand command, string name, TypeUsage type, object value)
        {
            var parameter = command.CreateParameter();
            parameter.ParameterName = name;
            parameter.DbType = (DbType)Enum.Parse(typeof(DbType), ((PrimitiveType)type.EdmType).PrimitiveTypeKind.ToString());
            parameter.Value = value ?? DBNull.Value;
            command.Parameters.Add(parameter);
            return "@" + name;
        }
    }

    public class NpgsqlProviderManifest : DbXmlEnabledProviderManifest
    {
        /// <summary>
        /// Declares only int4, float8 and text, where the real provider maps many more PostgreSQL
        /// types; any other property type has no store type here, so First in GetStoreType throws
        /// InvalidOperationException.
        /// </summary>
        private const string Manifest =
            "<ProviderManifest Namespace=\"Npgsql\" xmlns=\"http://schemas.microsoft.com/ado/2006/04/edm/providermanifest\"><Types>" +
            "<Type Name=\"int4\" PrimitiveTypeKind=\"Int32\" /><Type Name=\"float8\" PrimitiveTypeKind=\"Double\" />" +
            "<Type Name=\"text\" PrimitiveTypeKind=\"String\"><FacetDescriptions><MaxLength DefaultValue=\"1073741823\" Constant=\"true\" />" +
            "<Unicode DefaultValue=\"true\" Constant=\"true\" /><FixedLength DefaultValue=\"false\" Constant=\"true\" /></FacetDescriptions></Type>" +
            "</Types><Functions /></ProviderManifest>";

        public NpgsqlProviderManifest() : base(XmlReader.Create(new StringReader(Manifest)))
        {
        }

        public override TypeUsage GetEdmType(TypeUsage storeType)
        {
            return TypeUsage.CreateDefaultTypeUsage(PrimitiveType.GetEdmPrimitiveType(((PrimitiveType)storeType.EdmType).PrimitiveTypeKind));
        }

        public override TypeUsage GetStoreType(TypeUsage edmType)
        {
            var kind = ((PrimitiveType)edmType.EdmType).PrimitiveTypeKind;
            return TypeUsage.CreateDefaultTypeUsage(GetStoreTypes().First(t => t.PrimitiveTypeKind == kind));
        }

        protected override XmlReader GetDbInformation(string informationType)
        {
            // Throws for every information type, unlike the real provider, which supplies the
            // store schema definition and mapping.
            throw new NotSupportedException(informationType);
        }
    }

    internal class SqlWriter
    {
        private static readonly Dictionary<DbExpressionKind, string> Comparisons = new Dictionary<DbExpressionKind, string>
        {
            { DbExpressionKind.Equals, "=" }, { DbExpressionKind.NotEquals, "<>" },
            { DbExpressionKind.LessThan, "<" }, { DbExpressionKind.LessThanOrEquals, "<=" },
            { DbExpressionKind.GreaterThan, ">" }, { DbExpressionKind.GreaterThanOrEquals, ">=" }
        };

        private readonly NpgsqlCommand command;

        public SqlWriter(NpgsqlCommand command)
        {
            this.command = command;
        }

        public string Write(DbCommandTree tree)
        {
            var query = tree as DbQueryCommandTree;
            if (query != null)
                return Sql(query.Query);
            var modification = (DbModificationCommandTree)tree;
            var target = From(modification.Target);
            var insert = tree as DbInsertCommandTree;
            var update = tree as DbUpdateCommandTree;
            string sql;
            if (insert != null)
                sql = "INSERT INTO " + target + " (" + string.Join(", ", insert.SetClauses.Cast<DbSetClause>().Select(Column)) +
                    ") VALUES (" + string.Join(", ", insert.SetClauses.Cast<DbSetClause>().Select(s => Sql(s.Value))) + ")";
            else if (update != null)
                sql = "UPDATE " + target + " SET " + string.Join(", ", update.SetClauses.Cast<DbSetClause>().Select(s => Column(s) + " = " + Sql(s.Value))) +
                    " WHERE " + Sql(update.Predicate);
            else
                sql = "DELETE FROM " + target + " WHERE " + Sql(((DbDeleteCommandTree)tree).Predicate);
            var returning = insert != null ? insert.Returning : update != null ? update.Returning : null;
            return returning == null ? sql : sql + " RETURNING " + Columns((DbNewInstanceExpression)returning);
        }

        // The column a set clause writes, unqualified, as INSERT and UPDATE ... SET want it.
        private static string Column(DbSetClause clause)
        {
            return Quote(((DbPropertyExpression)clause.Property).Property.Name);
        }

        private string From(DbExpressionBinding binding)
        {
            var scan = binding.Expression as DbScanExpression;
            var source = scan != null ? Quote(scan.Target.Table ?? scan.Target.Name) : "(" + Sql(binding.Expression) + ")";
            return source + " AS " + Quote(binding.VariableName);
        }

        private string Columns(DbNewInstanceExpression row)
        {
            var names = ((RowType)row.ResultType.EdmType).Properties.Select(p => p.Name).ToList();
            return string.Join(", ", row.Arguments.Select((a, i) => Sql(a) + " AS " + Quote(names[i])));
        }

        private string Sql(DbExpression e)
        {
            string op;
            if (e is DbFilterExpression)
                return "SELECT * FROM " + From(((DbFilterExpression)e).Input) + " WHERE " + Sql(((DbFilterExpression)e).Predicate);
            if (e is DbProjectExpression)
                return "SELECT " + Columns((DbNewInstanceExpression)((DbProjectExpression)e).Projection) + " FROM " + From(((DbProjectExpression)e).Input);
            if (e is DbLimitExpression)
                return "SELECT * FROM (" + Sql(((DbLimitExpression)e).Argument) + ") AS \"Limit\" LIMIT " + Sql(((DbLimitExpression)e).Limit);
            if (e is DbPropertyExpression)
                return Quote(((DbVariableReferenceExpression)((DbPropertyExpression)e).Instance).VariableName) + "." + Quote(((DbPropertyExpression)e).Property.Name);
            if (e is DbParameterReferenceExpression)
                return "@" + ((DbParameterReferenceExpression)e).ParameterName;
            if (e is DbConstantExpression)
                return NpgsqlServices.AddParameter(command, "c" + command.Parameters.Count, e.ResultType, ((DbConstantExpression)e).Value);
            if (e is DbNullExpression)
                return "NULL";
            if (e is DbComparisonExpression && Comparisons.TryGetValue(e.ExpressionKind, out op))
                return "(" + Sql(((DbComparisonExpression)e).Left) + " " + op + " " + Sql(((DbComparisonExpression)e).Right) + ")";
            if (e is DbAndExpression)
                return "(" + Sql(((DbAndExpression)e).Left) + " AND " + Sql(((DbAndExpression)e).Right) + ")";
            if (e is DbOrExpression)
                return "(" + Sql(((DbOrExpression)e).Left) + " OR " + Sql(((DbOrExpression)e).Right) + ")";
            if (e is DbNotExpression)
                return "(NOT " + Sql(((DbNotExpression)e).Argument) + ")";
            if (e is DbIsNullExpression)
                return "(" + Sql(((DbIsNullExpression)e).Argument) + " IS NULL)";
            var function = e as DbFunctionExpression;
            if (function != null && function.Function.FullName == "Edm.IndexOf")
                return "strpos(" + Sql(function.Arguments[1]) + ", " + Sql(function.Arguments[0]) + ")";
            throw new NotSupportedException(e.ExpressionKind + " " + (function != null ? function.Function.FullName : ""));
        }

        private static string Quote(string name)
        {
            return "\"" + name + "\"";
        }
    }
}
