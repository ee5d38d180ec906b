// Stand-in for EntityFramework6.Npgsql (not served here): SQL for the repository's command trees, run by Npgsql.
using System;
using System.Data;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.IO;
using System.Linq;
using System.Xml;
using Npgsql;

namespace NpgsqlEntityFramework
{
    public class NpgsqlConfiguration : DbConfiguration
    {
        public NpgsqlConfiguration()
        {
            SetProviderServices("Npgsql", new NpgsqlServices());
            SetProviderFactory("Npgsql", NpgsqlFactory.Instance);
        }
    }

    public class NpgsqlServices : DbProviderServices
    {
        /// <summary>
        /// This stub returns a fixed token, whereas EntityFramework6.Npgsql returns the server
        /// version read from the connection.
        /// </summary>
        protected override string GetDbProviderManifestToken(DbConnection connection) { return "PostgreSQL"; }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken) { return new NpgsqlManifest(); }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            return CreateCommandDefinition(new SqlWriter().Command(commandTree));
        }
    }

    public class NpgsqlManifest : DbXmlEnabledProviderManifest
    {
        /// <summary>
        /// Only int4, text and numeric are declared, so GetStoreType's First throws for any other
        /// kind, such as bool or timestamp, which the real provider maps.
        /// </summary>
        private const string Xml = @"<ProviderManifest Namespace=""Npgsql"" xmlns=""http://schemas.microsoft.com/ado/2006/04/edm/providermanifest""><Types>
<Type Name=""int4"" PrimitiveTypeKind=""Int32"" />
<Type Name=""text"" PrimitiveTypeKind=""String""><FacetDescriptions><MaxLength Minimum=""1"" Maximum=""1073741823"" DefaultValue=""1073741823"" /><Unicode DefaultValue=""true"" /><FixedLength DefaultValue=""false"" /></FacetDescriptions></Type>
<Type Name=""numeric"" PrimitiveTypeKind=""Decimal""><FacetDescriptions><Precision Minimum=""1"" Maximum=""1000"" DefaultValue=""18"" /><Scale Minimum=""0"" Maximum=""1000"" DefaultValue=""2"" /></FacetDescriptions></Type>
</Types></ProviderManifest>";

        public NpgsqlManifest() : base(XmlReader.Create(new StringReader(Xml))) { }

        public override TypeUsage GetEdmType(TypeUsage storeType)
        {
            return TypeUsage.CreateDefaultTypeUsage(PrimitiveType.GetEdmPrimitiveType(((PrimitiveType)storeType.EdmType).PrimitiveTypeKind));
        }

        public override TypeUsage GetStoreType(TypeUsage edmType)
        {
            PrimitiveTypeKind kind = ((PrimitiveType)edmType.EdmType).PrimitiveTypeKind;
            return TypeUsage.CreateDefaultTypeUsage(GetStoreTypes().First(t => t.PrimitiveTypeKind == kind));
        }

        /// <summary>
        /// Returns null, whereas the real manifest supplies the store schema definition and mapping
        /// XML.
        /// </summary>
        protected override XmlReader GetDbInformation(string informationType) { return null; }
    }

    public class SqlWriter
    {
        private readonly NpgsqlCommand command = new NpgsqlCommand();

        public NpgsqlCommand Command(DbCommandTree tree)
        {
            foreach (var parameter in tree.Parameters)
                command.Parameters.Add(new NpgsqlParameter(parameter.Key, Type(parameter.Value)));
            var query = tree as DbQueryCommandTree;
            var insert = tree as DbInsertCommandTree;
            var update = tree as DbUpdateCommandTree;
            // Only query, insert and update trees become SQL; delete and function trees throw
            // NotSupportedException here, while the real provider handles them.
            if (query != null)
                command.CommandText = Sql(query.Query);
            else if (insert != null)
                command.CommandText = "INSERT INTO " + Table(insert.Target) + " (" + Join(insert.SetClauses, c => Column(c.Property))
                    + ") VALUES (" + Join(insert.SetClauses, c => Sql(c.Value)) + ")" + Returning(insert.Returning);
            else if (update != null)
                command.CommandText = "UPDATE " + Table(update.Target) + " SET " + Join(update.SetClauses, c => Column(c.Property) + " = " + Sql(c.Value))
                    + " WHERE " + Sql(update.Predicate);
            else
                throw new NotSupportedException(tree.CommandTreeKind.ToString());
            return command;
        }

        private string Sql(DbExpression e)
        {
            switch (e.ExpressionKind)
            {
                case DbExpressionKind.Scan:
                    return "SELECT * FROM " + Quote(((DbScanExpression)e).Target.Table);
                case DbExpressionKind.Filter:
                    return "SELECT * FROM " + From(((DbFilterExpression)e).Input) + " WHERE " + Sql(((DbFilterExpression)e).Predicate);
                case DbExpressionKind.Project:
                    return "SELECT " + Columns(((DbProjectExpression)e).Projection) + " FROM " + From(((DbProjectExpression)e).Input);
                case DbExpressionKind.Limit:
                    return Sql(((DbLimitExpression)e).Argument) + " LIMIT " + Sql(((DbLimitExpression)e).Limit);
                case DbExpressionKind.And:
                    return Binary(e, " AND ");
                case DbExpressionKind.Or:
                    return Binary(e, " OR ");
                case DbExpressionKind.Equals:
                    return Binary(e, " = ");
                case DbExpressionKind.IsNull:
                    return "(" + Sql(((DbIsNullExpression)e).Argument) + " IS NULL)";
                case DbExpressionKind.Null:
                    return "NULL";
                case DbExpressionKind.Constant:
                    string name = "c" + command.Parameters.Count;
                    command.Parameters.Add(new NpgsqlParameter(name, Type(e.ResultType)) { Value = ((DbConstantExpression)e).Value });
                    return "@" + name;
                case DbExpressionKind.ParameterReference:
                    return "@" + ((DbParameterReferenceExpression)e).ParameterName;
                case DbExpressionKind.Property:
                    return Sql(((DbPropertyExpression)e).Instance) + "." + Column(e);
                case DbExpressionKind.VariableReference:
                    return Quote(((DbVariableReferenceExpression)e).VariableName);
                default:
                    // Kinds such as sorting, joins, comparisons other than equality and function
                    // calls throw here; the real provider generates SQL for them.
                    throw new NotSupportedException(e.ExpressionKind.ToString());
            }
        }

        private string Binary(DbExpression e, string op)
        {
            return "(" + Sql(((DbBinaryExpression)e).Left) + op + Sql(((DbBinaryExpression)e).Right) + ")";
        }

        private string Columns(DbExpression e)
        {
            var row = (DbNewInstanceExpression)e;
            var names = ((RowType)row.ResultType.EdmType).Properties;
            return string.Join(", ", row.Arguments.Select((a, i) => Sql(a) + " AS " + Quote(names[i].Name)));
        }

        private string Returning(DbExpression e) { return e == null ? "" : " RETURNING " + Columns(e); }

        private string From(DbExpressionBinding b) { return "(" + Sql(b.Expression) + ") AS " + Quote(b.VariableName); }

        private static string Table(DbExpressionBinding b) { return Quote(((DbScanExpression)b.Expression).Target.Table) + " AS " + Quote(b.VariableName); }

        private static string Column(DbExpression e) { return Quote(((DbPropertyExpression)e).Property.Name); }

        private static string Join(System.Collections.Generic.IList<DbModificationClause> clauses, Func<DbSetClause, string> part)
        {
            return string.Join(", ", clauses.Cast<DbSetClause>().Select(part));
        }

        private static string Quote(string name) { return "\"" + name + "\""; }

        private static DbType Type(TypeUsage t)
        {
            return (DbType)Enum.Parse(typeof(DbType), ((PrimitiveType)t.EdmType).PrimitiveTypeKind.ToString());
        }
    }
}
