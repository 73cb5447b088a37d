// One T-SQL statement as PostgreSQL text: names lower-cased, TOP as LIMIT, col=expr aliases, variables as literals,
// and the few T-SQL functions whose arguments differ. Functions PostgreSQL lacks are made by Program.BootstrapSql.
using System.Text;

partial class Session
{
    public string Translate(List<Tok> t)
    {
        names = new Dictionary<string, string>();
        return Level(t);
    }

    string Level(List<Tok> t)
    {
        t = Rewrite(t);
        var sb = new StringBuilder();
        for (int i = 0; i < t.Count; i++)
        {
            var k = t[i];
            var next = i + 1 < t.Count ? t[i + 1] : null;
            string piece;
            switch (k.Kind)
            {
                case TokKind.QName:
                case TokKind.Word:
                    string w = k.Lower;
                    names.TryAdd(w, k.Text);
                    if ((w == "dbo" || k.Kind == TokKind.Word && w == "with" && next?.Kind == TokKind.Group && next.Items.Any(x => x.Is("nolock"))) && next != null && (next.Is(".") || next.Kind == TokKind.Group)) { i++; continue; }
                    if (k.Kind == TokKind.QName) { piece = "\"" + w.Replace("\"", "\"\"") + "\""; break; }
                    if (next?.Kind == TokKind.Group && (w == "datediff" || w == "dateadd") && next.Items.Count > 2 && next.Items[0].Kind == TokKind.Word)
                    { piece = w + "('" + next.Items[0].Lower + "'," + Level(next.Items.GetRange(2, next.Items.Count - 2)) + ")"; i++; break; }
                    if (next?.Kind == TokKind.Group && (w == "cast" || w == "convert"))
                    {
                        var g = next.Items;
                        int split = w == "cast" ? g.FindLastIndex(x => x.Is("as")) : g.FindIndex(x => x.Is(","));
                        if (split > 0)
                        {
                            var type = w == "cast" ? g.GetRange(split + 1, g.Count - split - 1) : g.GetRange(0, split);
                            var expr = w == "cast" ? g.GetRange(0, split) : g.GetRange(split + 1, g.Count - split - 1);
                            // The third CONVERT argument, the style, is dropped, so SQL Server's
                            // style-dependent date and number formats are not reproduced here.
                            if (w == "convert") { int c2 = expr.FindIndex(x => x.Is(",")); if (c2 >= 0) expr = expr.GetRange(0, c2); }
                            piece = "cast(" + Level(expr) + " as " + PgType(TypeText(type)) + ")"; i++; break;
                        }
                    }
                    if (w == "scope_identity" && next?.Kind == TokKind.Group) { piece = "tsql_identity()"; i++; break; }
                    if (w == "clustered" || w == "nonclustered") continue;
                    // COLLATE and the collation name after it are dropped, so a collation has no
                    // effect here, unlike SQL Server.
                    if (w == "collate") { i++; continue; }
                    piece = w == "isnull" ? "coalesce" : w == "like" ? "ilike" : w == "insert" && next != null && !next.Is("into") ? "insert into" : w;
                    break;
                case TokKind.Var:
                    string v = k.Lower;
                    // @@ERROR is always 0 in this stub; SQL Server gives the error number of the
                    // last statement when it failed.
                    piece = v == "@@identity" ? "tsql_identity()" : v == "@@rowcount" ? rowcount.ToString() : v == "@@error" ? "0" : Literal(Lookup(k.Text).Value);
                    break;
                case TokKind.Str: piece = Literal(k.Text); break;
                case TokKind.Group: piece = "(" + Level(k.Items) + ")"; break;
                default: piece = k.Text; break;
            }
            bool tight = k.Is(".") || (sb.Length > 0 && sb[sb.Length - 1] == '.') || (k.Kind == TokKind.Group && i > 0 && t[i - 1].Kind == TokKind.Word);
            if (sb.Length > 0 && !tight) sb.Append(' ');
            sb.Append(piece);
        }
        return sb.ToString();
    }

    // At one parenthesis level: SELECT [DISTINCT] TOP n ... gets LIMIT n at the end; select-list items `name = expr` become `expr as name`.
    static readonly string[] ListEnd = { "from", "where", "into", "union", "order", "group", "having" };

    List<Tok> Rewrite(List<Tok> t)
    {
        t = new List<Tok>(t);
        Tok limit = null;
        for (int i = 0; i < t.Count; i++)
        {
            if (!t[i].Is("select")) continue;
            int j = i + 1;
            if (j < t.Count && (t[j].Is("distinct") || t[j].Is("all"))) j++;
            if (j + 1 < t.Count && t[j].Is("top")) { limit = t[j + 1]; t.RemoveRange(j, 2); }
            int start = j;
            for (int k = j; k <= t.Count; k++)
            {
                if (k < t.Count && !t[k].Is(",") && !ListEnd.Any(e => t[k].Is(e)) && !t[k].Is("select")) continue;
                if (k - start >= 3 && (t[start].Kind == TokKind.Word || t[start].Kind == TokKind.QName) && t[start + 1].Is("="))
                {
                    var name = t[start];
                    var expr = t.GetRange(start + 2, k - start - 2);
                    t.RemoveRange(start, k - start);
                    expr.Add(new Tok(TokKind.Word, "as")); expr.Add(name);
                    t.InsertRange(start, expr);
                    k = start + expr.Count;
                }
                if (k >= t.Count || !t[k].Is(",")) break;
                start = k + 1;
            }
        }
        if (limit != null) { t.Add(new Tok(TokKind.Word, "limit")); t.Add(limit); }
        return t;
    }

    public static string PgType(string tsql)
    {
        string b = tsql.Split('(')[0];
        switch (b)
        {
            case "int": case "integer": return "integer";
            // tinyint and bit both become smallint, which stores negatives and values above 1 that
            // SQL Server's tinyint (0 to 255) and bit (0 or 1) would not keep as given.
            case "tinyint": case "smallint": case "bit": return "smallint";
            case "bigint": return "bigint";
            case "money": case "smallmoney": return "numeric(19,4)";
            case "decimal": case "numeric": return tsql.Replace("decimal", "numeric");
            case "float": return "double precision";
            case "real": return "real";
            case "datetime": case "smalldatetime": case "datetime2": return "timestamp";
            case "date": return "date";
            case "char": case "nchar": return tsql.Contains('(') ? "char" + tsql.Substring(tsql.IndexOf('(')) : "char";
            // Character types become citext with no length, so a declared varchar(n) or
            // nvarchar(n) limit is not enforced, unlike SQL Server.
            case "varchar": case "nvarchar": case "text": case "ntext": return "citext";
            case "uniqueidentifier": return "uuid";
            case "varbinary": case "binary": case "image": return "bytea";
            default: throw new TSqlError("Column, parameter, or variable: cannot find data type " + tsql + ".");
        }
    }

    // CREATE TABLE name (col type [IDENTITY(s,i)] [NULL|NOT NULL] [PRIMARY KEY] [UNIQUE] [DEFAULT expr] [CONSTRAINT n], ...,
    // [CONSTRAINT n] PRIMARY KEY|UNIQUE (cols)). Each column's T-SQL name and type go into its PostgreSQL comment.
    void CreateTable(List<Tok> t)
    {
        int i = 2;
        string table = ObjectName(t, i, out i);
        if (i >= t.Count || t[i].Kind != TokKind.Group) throw new TSqlError("Incorrect syntax near '" + table + "'.");
        var defs = new List<string>();
        var comments = new List<string>();
        foreach (var d in Split(t[i].Items, ","))
        {
            if (d.Count == 0) continue;
            if (d[0].Is("constraint") || d[0].Is("primary") || d[0].Is("unique"))
            {
                var c = d.SkipWhile(x => x.Is("constraint") || x.Kind == TokKind.QName || x.Kind == TokKind.Word && !x.Is("primary") && !x.Is("unique")).TakeWhile(x => !x.Is("with") && !x.Is("on"))
                    .Select(x => x.Kind == TokKind.Group ? new Tok(TokKind.Group, "()", x.Items.Where(y => !y.Is("asc") && !y.Is("desc")).ToList()) : x).ToList();
                defs.Add(Translate(c));
                continue;
            }
            int j = 1;
            var typeToks = new List<Tok> { d[j++] };
            if (j < d.Count && d[j].Kind == TokKind.Group) typeToks.Add(d[j++]);
            string type = TypeText(typeToks);
            var sb = new StringBuilder("\"" + d[0].Lower + "\" " + PgType(type));
            while (j < d.Count)
            {
                var k = d[j++];
                // The IDENTITY(seed, increment) group is skipped, so the column counts from
                // PostgreSQL's default start and step, not from the given seed and increment.
                if (k.Is("identity")) { if (j < d.Count && d[j].Kind == TokKind.Group) j++; sb.Append(" generated by default as identity"); }
                else if (k.Is("constraint") || k.Is("collate")) j++;
                else if (k.Is("default"))
                {
                    var e = new List<Tok>();
                    while (j < d.Count && !new[] { "not", "null", "primary", "unique", "constraint", "identity", "collate" }.Any(x => d[j].Is(x))) e.Add(d[j++]);
                    sb.Append(" default " + Translate(e));
                }
                else if (!k.Is("clustered") && !k.Is("nonclustered")) sb.Append(" " + k.Lower);
            }
            defs.Add(sb.ToString());
            comments.Add("comment on column \"" + table + "\".\"" + d[0].Lower + "\" is " + Literal(d[0].Text + " " + type));
        }
        Exec("create table \"" + table + "\" (" + string.Join(", ", defs) + ")");
        foreach (var c in comments) Exec(c);
        Types.Forget();
        Sink.Done(0, 0, false);
    }
}
