// The SQL Server type of each result column: the declared T-SQL type kept in the column's comment, else one from the PostgreSQL type.
using System.Collections.Concurrent;
using System.Reflection;
using Npgsql;

// What PostgreSQL's RowDescription says of one column (Npgsql keeps it internal).
class FieldDescription
{
    public string Name; public uint TableOID; public short ColumnAttributeNumber; public uint TypeOID; public int TypeModifier;
}

static class Types
{
    static readonly MethodInfo GetField = typeof(NpgsqlDataReader).GetMethod("GetField", BindingFlags.NonPublic | BindingFlags.Instance);
    static readonly ConcurrentDictionary<(uint, short), string> Declared = new ConcurrentDictionary<(uint, short), string>();

    public static FieldDescription Field(NpgsqlDataReader r, int i)
    {
        object f = GetField.Invoke(r, new object[] { i });
        object P(string n) => f.GetType().GetProperty(n, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(f);
        return new FieldDescription { Name = (string)P("Name"), TableOID = (uint)P("TableOID"), ColumnAttributeNumber = (short)P("ColumnAttributeNumber"), TypeOID = (uint)P("TypeOID"), TypeModifier = (int)P("TypeModifier") };
    }

    public static void Forget() => Declared.Clear();

    public static List<Column> Columns(NpgsqlConnection pg, List<FieldDescription> fields, List<object[]> rows, Dictionary<string, string> names)
    {
        var missing = fields.Where(f => f.TableOID != 0 && !Declared.ContainsKey((f.TableOID, f.ColumnAttributeNumber))).ToList();
        if (missing.Count > 0)
        {
            string keys = string.Join(",", missing.Select(f => "(" + f.TableOID + "::oid," + f.ColumnAttributeNumber + ")"));
            using (var c = new NpgsqlCommand("select attrelid::int8, attnum, coalesce(col_description(attrelid, attnum), '') from pg_attribute where (attrelid, attnum) in (" + keys + ")", pg))
            using (var r = c.ExecuteReader())
                while (r.Read()) Declared[((uint)r.GetInt64(0), r.GetInt16(1))] = r.GetString(2);
        }
        var cols = new List<Column>();
        for (int i = 0; i < fields.Count; i++)
        {
            var f = fields[i];
            var col = new Column { Name = names != null && names.TryGetValue(f.Name, out var a) ? a : f.Name == "?column?" ? "" : f.Name };
            if (f.TableOID != 0 && Declared.TryGetValue((f.TableOID, f.ColumnAttributeNumber), out var d) && d.Contains(' '))
            {
                string name = d.Substring(0, d.IndexOf(' '));
                if (name.ToLowerInvariant() == f.Name) col.Name = name;
                col.Type = d.Substring(d.IndexOf(' ') + 1);
            }
            else col.Type = FromPg(f, rows, i);
            cols.Add(col);
        }
        return cols;
    }

    static string FromPg(FieldDescription f, List<object[]> rows, int i)
    {
        switch (f.TypeOID)
        {
            case 21: return "smallint";
            case 23: return "int";
            case 20: return rows.All(r => r[i] is DBNull || (long)r[i] >= int.MinValue && (long)r[i] <= int.MaxValue) ? "int" : "bigint";
            case 1700:
                if (f.TypeModifier >= 4) return "decimal(" + (((f.TypeModifier - 4) >> 16) & 0xFFFF) + "," + ((f.TypeModifier - 4) & 0xFFFF) + ")";
                int scale = rows.Select(r => r[i] is decimal m ? (decimal.GetBits(m)[3] >> 16) & 0xFF : 0).DefaultIfEmpty(0).Max();
                return "decimal(38," + scale + ")";
            case 700: return "real";
            case 701: return "float";
            case 16: return "bit";
            // A date expression is reported as datetime here, where SQL Server reports date.
            case 1082: case 1114: case 1184: return "datetime";
            // Any other PostgreSQL type with no declared comment, such as a uuid or bytea
            // expression, is reported as nvarchar(max), where SQL Server would report the
            // expression's own type.
            default: return "nvarchar(max)";
        }
    }
}
