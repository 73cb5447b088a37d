// T-SQL for PostgreSQL: the lexer, the translation of one statement, and the interpreter of batches and procedures.
using System.Globalization;
using System.Text;
using Npgsql;

enum TokKind { Word, QName, Var, Str, Num, Op, Group }

class Tok
{
    public TokKind Kind; public string Text; public List<Tok> Items;
    public Tok(TokKind kind, string text, List<Tok> items = null) { Kind = kind; Text = text; Items = items; }
    public bool Is(string w) => (Kind == TokKind.Word || Kind == TokKind.Op) && string.Equals(Text, w, StringComparison.OrdinalIgnoreCase);
    public string Lower => Text.ToLowerInvariant();
}

static class Lexer
{
    public static List<Tok> Lex(string s)
    {
        int i = 0;
        var r = Group(s, ref i);
        if (i < s.Length) throw new TSqlError("Incorrect syntax near ')'.");
        return r;
    }

    static List<Tok> Group(string s, ref int i)
    {
        var l = new List<Tok>();
        while (i < s.Length)
        {
            char c = s[i];
            if (char.IsWhiteSpace(c)) { i++; continue; }
            if (c == '-' && At(s, i + 1) == '-') { while (i < s.Length && s[i] != '\n') i++; continue; }
            if (c == '/' && At(s, i + 1) == '*') { int e = s.IndexOf("*/", i + 2); i = e < 0 ? s.Length : e + 2; continue; }
            if (c == '(') { i++; var g = Group(s, ref i); if (At(s, i) != ')') throw new TSqlError("Incorrect syntax: missing ')'."); i++; l.Add(new Tok(TokKind.Group, "()", g)); continue; }
            if (c == ')') return l;
            if ((c == 'N' || c == 'n') && At(s, i + 1) == '\'') { i++; c = '\''; }
            if (c == '\'') { l.Add(new Tok(TokKind.Str, Quoted(s, ref i, '\'', '\''))); continue; }
            if (c == '[') { l.Add(new Tok(TokKind.QName, Quoted(s, ref i, '[', ']'))); continue; }
            if (c == '"') { l.Add(new Tok(TokKind.QName, Quoted(s, ref i, '"', '"'))); continue; }
            int st = i;
            if (c == '@' || char.IsLetter(c) || c == '_' || c == '#')
            {
                i++;
                while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '@' || s[i] == '#' || s[i] == '$')) i++;
                l.Add(new Tok(c == '@' ? TokKind.Var : TokKind.Word, s.Substring(st, i - st)));
                continue;
            }
            // A binary constant such as 0x1F lexes as the number 0 and the word x1F, unlike SQL
            // Server, which reads it as varbinary.
            if (char.IsDigit(c) || (c == '.' && char.IsDigit(At(s, i + 1))))
            {
                while (char.IsDigit(At(s, i))) i++;
                if (At(s, i) == '.') { i++; while (char.IsDigit(At(s, i))) i++; }
                if ((At(s, i) == 'e' || At(s, i) == 'E') && (char.IsDigit(At(s, i + 1)) || ((At(s, i + 1) == '-' || At(s, i + 1) == '+') && char.IsDigit(At(s, i + 2)))))
                { i += 2; while (char.IsDigit(At(s, i))) i++; }
                l.Add(new Tok(TokKind.Num, s.Substring(st, i - st)));
                continue;
            }
            string two = i + 1 < s.Length ? s.Substring(i, 2) : "";
            // Compound operators such as += lex as two operators, so SET @a += 1 fails here, while
            // SQL Server accepts it.
            if (two == "<>" || two == "!=" || two == ">=" || two == "<=" || two == "!<" || two == "!>") { l.Add(new Tok(TokKind.Op, two)); i += 2; continue; }
            l.Add(new Tok(TokKind.Op, c.ToString())); i++;
        }
        return l;
    }

    static char At(string s, int i) => i < s.Length ? s[i] : '\0';

    static string Quoted(string s, ref int i, char open, char close)
    {
        var sb = new StringBuilder();
        i++;
        while (true)
        {
            if (i >= s.Length) throw new TSqlError("Unclosed quotation mark after the character string '" + sb + "'.");
            if (s[i] == close) { if (At(s, i + 1) == close) { sb.Append(close); i += 2; continue; } i++; return sb.ToString(); }
            sb.Append(s[i++]);
        }
    }
}

class TSqlError : Exception { public TSqlError(string m) : base(m) { } }

class Var { public string Type; public object Value; }

abstract class Stmt { }
class Block : Stmt { public List<Stmt> Body = new List<Stmt>(); }
class IfStmt : Stmt { public List<Tok> Cond = new List<Tok>(); public Stmt Then, Else; }
class Simple : Stmt { public List<Tok> Toks = new List<Tok>(); }
class ReturnSignal : Exception { public int Status; }

// What a statement gives back: result sets and DONE counts. The TDS side writes them as tokens.
interface ISink
{
    void Result(List<Column> cols, List<object[]> rows);
    void Done(int curCmd, long count, bool hasCount);
}

class Column { public string Name; public string Type; }

partial class Session
{
    public const int CmdSelect = 0xC1, CmdInsert = 0xC3, CmdDelete = 0xC4, CmdUpdate = 0xC5;
    static readonly HashSet<string> StartWords = new HashSet<string> { "select", "insert", "update", "delete", "declare", "set", "if", "begin", "return", "exec", "execute", "print", "while", "create", "drop", "alter", "truncate", "use" };

    public NpgsqlConnection Pg;
    public NpgsqlTransaction Tx;
    public ISink Sink;
    Dictionary<string, Var> vars = new Dictionary<string, Var>(StringComparer.OrdinalIgnoreCase);
    bool nocount;
    long rowcount;
    Dictionary<string, string> names; // how each word of the statement was written, for the case of result column names

    public Session(NpgsqlConnection pg) { Pg = pg; }

    // ---- batches and procedures ----

    public int RunBatch(string text, Dictionary<string, Var> args = null)
    {
        var toks = Lexer.Lex(text);
        // CREATE or ALTER PROCEDURE only stores the text: syntax is checked when the procedure is
        // called, and a CREATE on an existing name replaces it, unlike SQL Server, which checks
        // syntax at creation and rejects a CREATE of an existing procedure.
        if (toks.Count >= 3 && (toks[0].Is("create") || toks[0].Is("alter")) && (toks[1].Is("proc") || toks[1].Is("procedure")))
        {
            Exec("insert into tsql_procs(name, body) values (" + Literal(ObjectName(toks, 2, out _)) + ", " + Literal(text) + ") on conflict (name) do update set body = excluded.body");
            return 0;
        }
        // A SET NOCOUNT made inside a batch ends with the batch here, unlike SQL Server, where it
        // lasts for the rest of the connection.
        var saved = vars; bool savedNc = nocount;
        vars = args ?? new Dictionary<string, Var>(StringComparer.OrdinalIgnoreCase);
        try { foreach (var s in Parse(toks)) Run(s); return 0; }
        catch (ReturnSignal r) { return r.Status; }
        finally { vars = saved; nocount = savedNc; }
    }

    public int CallProc(string name, List<KeyValuePair<string, object>> args)
    {
        string key = ObjectName(Lexer.Lex(name), 0, out _);
        object body;
        using (var c = new NpgsqlCommand("select body from tsql_procs where name = " + Literal(key), Pg)) body = c.ExecuteScalar();
        if (body == null) throw new TSqlError("Could not find stored procedure '" + name + "'.");
        var toks = Lexer.Lex((string)body);
        ObjectName(toks, 2, out int i);
        var ps = new List<Tok>();
        if (i < toks.Count && toks[i].Kind == TokKind.Group) ps = toks[i++].Items;
        else while (i < toks.Count && !toks[i].Is("as")) ps.Add(toks[i++]);
        if (i < toks.Count && toks[i].Is("as")) i++;
        var local = new Dictionary<string, Var>(StringComparer.OrdinalIgnoreCase);
        foreach (var p in Split(ps, ","))
        {
            if (p.Count == 0) continue;
            int eq = p.FindIndex(t => t.Is("="));
            var v = new Var { Type = TypeText(p.GetRange(1, (eq < 0 ? p.Count : eq) - 1).Where(t => !t.Is("output") && !t.Is("out") && !t.Is("as")).ToList()) };
            // Arguments that name no parameter are ignored, unlike SQL Server, which rejects them.
            int k = args.FindIndex(a => string.Equals(a.Key.TrimStart('@'), p[0].Text.TrimStart('@'), StringComparison.OrdinalIgnoreCase));
            if (k >= 0) v.Value = Conv(v.Type, args[k].Value);
            else if (eq >= 0) v.Value = Conv(v.Type, Eval(p.GetRange(eq + 1, p.Count - eq - 1).Where(t => !t.Is("output") && !t.Is("out")).ToList()));
            else throw new TSqlError("Procedure or function '" + name + "' expects parameter '" + p[0].Text + "', which was not supplied.");
            local[p[0].Text] = v;
        }
        var saved = vars; bool savedNc = nocount;
        vars = local;
        // OUTPUT parameters give no value back to the caller here, since local is dropped when the
        // call ends, unlike SQL Server.
        try { foreach (var s in Parse(toks.GetRange(i, toks.Count - i))) Run(s); return 0; }
        catch (ReturnSignal r) { return r.Status; }
        finally { vars = saved; nocount = savedNc; }
    }

    static string ObjectName(List<Tok> t, int i, out int end)
    {
        string n = t[i].Text;
        // Only the last part of a dotted name is kept, so dbo.p and s.p are one procedure here,
        // unlike SQL Server.
        while (i + 2 < t.Count && t[i + 1].Is(".")) { i += 2; n = t[i].Text; }
        end = i + 1;
        return n.ToLowerInvariant();
    }

    // ---- parsing statements ----

    static List<Stmt> Parse(List<Tok> t)
    {
        var l = new List<Stmt>();
        int i = 0;
        while (true) { while (i < t.Count && t[i].Is(";")) i++; if (i >= t.Count) return l; l.Add(ParseStmt(t, ref i)); }
    }

    static Stmt ParseStmt(List<Tok> t, ref int i)
    {
        while (i < t.Count && t[i].Is(";")) i++;
        if (i >= t.Count) throw new TSqlError("Incorrect syntax near the end of the batch.");
        if (t[i].Is("begin"))
        {
            var b = new Block();
            i++;
            while (true)
            {
                while (i < t.Count && t[i].Is(";")) i++;
                if (i >= t.Count) throw new TSqlError("Incorrect syntax: BEGIN without END.");
                if (t[i].Is("end")) { i++; return b; }
                b.Body.Add(ParseStmt(t, ref i));
            }
        }
        if (t[i].Is("if"))
        {
            var f = new IfStmt();
            i++;
            while (i < t.Count && !(t[i].Kind == TokKind.Word && StartWords.Contains(t[i].Lower))) f.Cond.Add(t[i++]);
            f.Then = ParseStmt(t, ref i);
            int j = i;
            while (j < t.Count && t[j].Is(";")) j++;
            if (j < t.Count && t[j].Is("else")) { i = j + 1; f.Else = ParseStmt(t, ref i); }
            return f;
        }
        var s = new Simple();
        string first = t[i].Lower;
        s.Toks.Add(t[i++]);
        int cases = 0; bool sawSet = first == "set", sawRows = false;
        while (i < t.Count)
        {
            var k = t[i];
            string w = k.Kind == TokKind.Word ? k.Lower : null;
            if (k.Is(";")) { i++; break; }
            if (w == "case") cases++;
            else if (w == "end") { if (cases == 0) break; cases--; }
            else if (w == "else" && cases == 0) break;
            else if (w != null && StartWords.Contains(w))
            {
                var prev = s.Toks[s.Toks.Count - 1];
                bool cont = w == "select" && (prev.Is("union") || prev.Is("all") || prev.Is("except") || prev.Is("intersect") || (first == "insert" && !sawRows))
                    || w == "set" && first == "update" && !sawSet || w == "if" && first == "drop";
                if (!cont) break;
            }
            if (w == "values" || w == "select") sawRows = true;
            if (w == "set") sawSet = true;
            s.Toks.Add(k); i++;
        }
        return s;
    }

    static List<List<Tok>> Split(List<Tok> t, string sep)
    {
        var r = new List<List<Tok>> { new List<Tok>() };
        foreach (var k in t) if (k.Is(sep)) r.Add(new List<Tok>()); else r[r.Count - 1].Add(k);
        return r;
    }

    static string TypeText(List<Tok> t) => string.Concat(t.Select(k => k.Kind == TokKind.Group ? "(" + string.Join(",", k.Items.Where(x => !x.Is(",")).Select(x => x.Text)) + ")" : k.Text)).ToLowerInvariant();

    // ---- running statements ----

    void Run(Stmt s)
    {
        if (s is Block b) { foreach (var x in b.Body) Run(x); return; }
        if (s is IfStmt f)
        {
            if (Convert.ToInt32(Scalar("select case when " + Translate(f.Cond) + " then 1 else 0 end")) == 1) Run(f.Then);
            else if (f.Else != null) Run(f.Else);
            return;
        }
        var t = ((Simple)s).Toks;
        switch (t[0].Lower)
        {
            case "declare":
                foreach (var d in Split(t.GetRange(1, t.Count - 1), ","))
                {
                    int eq = d.FindIndex(k => k.Is("="));
                    var v = new Var { Type = TypeText(d.GetRange(1, (eq < 0 ? d.Count : eq) - 1).Where(k => !k.Is("as")).ToList()) };
                    if (eq >= 0) v.Value = Conv(v.Type, Eval(d.GetRange(eq + 1, d.Count - eq - 1)));
                    vars[d[0].Text] = v;
                }
                return;
            case "set":
                if (t.Count > 1 && t[1].Kind == TokKind.Var)
                {
                    if (t.Count < 4 || !t[2].Is("=")) throw new TSqlError("Incorrect syntax near '" + t[1].Text + "'.");
                    var v = Lookup(t[1].Text);
                    v.Value = Conv(v.Type, Eval(t.GetRange(3, t.Count - 3)));
                }
                else if (t.Count > 2 && t[1].Is("nocount")) nocount = t[2].Is("on");
                return;
            case "return":
                throw new ReturnSignal { Status = t.Count > 1 ? Convert.ToInt32(Eval(t.GetRange(1, t.Count - 1))) : 0 };
            // PRINT sends no message and USE changes no database here, unlike SQL Server.
            case "print":
            case "use":
                return;
            case "select":
                int j = 1;
                if (j < t.Count && (t[j].Is("distinct") || t[j].Is("all"))) j++;
                if (j < t.Count && t[j].Is("top")) j += 2;
                if (j + 1 < t.Count && t[j].Kind == TokKind.Var && t[j + 1].Is("=")) { Assign(t, j); return; }
                break;
            case "insert":
                EmptyDates(t);
                break;
            case "create":
                if (t.Count > 1 && t[1].Is("table")) { CreateTable(t); return; }
                break;
            case "drop":
                if (t.Count > 2 && (t[1].Is("proc") || t[1].Is("procedure")))
                {
                    Exec("delete from tsql_procs where name = " + Literal(ObjectName(t, t[2].Is("if") ? 4 : 2, out _)));
                    return;
                }
                break;
        }
        Query(Translate(t), t[0].Lower);
    }

    // SQL Server reads '' as 1900-01-01 for a datetime column: INSERT [INTO] t (cols) VALUES (..., '', ...).
    void EmptyDates(List<Tok> t)
    {
        int g = t.FindIndex(k => k.Kind == TokKind.Group);
        // Only the first VALUES row of an INSERT with a column list is handled; '' in an UPDATE,
        // in a later row or in an INSERT without a column list stays as written here, while SQL
        // Server reads '' as 1900-01-01 wherever a datetime is expected.
        if (g < 0 || g + 2 >= t.Count || !t[g + 1].Is("values") || t[g + 2].Kind != TokKind.Group) return;
        var cols = Split(t[g].Items, ",");
        var vals = Split(t[g + 2].Items, ",");
        string table = Literal(ObjectName(t, t[1].Is("into") ? 2 : 1, out _));
        for (int i = 0; i < Math.Min(cols.Count, vals.Count); i++)
            if (vals[i].Count == 1 && vals[i][0].Kind == TokKind.Str && vals[i][0].Text == "" && cols[i].Count == 1
                && Scalar("select col_description(" + table + "::regclass, attnum) from pg_attribute where attrelid = " + table + "::regclass and attname = " + Literal(cols[i][0].Lower)) is string d && d.EndsWith(" datetime"))
                vals[i][0].Text = "1900-01-01";
    }

    Var Lookup(string name)
    {
        if (!vars.TryGetValue(name, out var v)) throw new TSqlError("Must declare the scalar variable \"" + name + "\".");
        return v;
    }

    object Eval(List<Tok> expr) => Scalar("select " + Translate(expr));

    object Scalar(string sql)
    {
        using (var c = new NpgsqlCommand(sql, Pg))
        {
            var v = c.ExecuteScalar();
            return v is DBNull ? null : v;
        }
    }

    void Exec(string sql) { using (var c = new NpgsqlCommand(sql, Pg)) c.ExecuteNonQuery(); }

    // SELECT @a = expr, @b = expr FROM ...: the last row wins; no row leaves the variables as they were.
    void Assign(List<Tok> t, int j)
    {
        int from = t.FindIndex(j, k => k.Is("from"));
        if (from < 0) from = t.Count;
        var names = new List<string>();
        var q = t.GetRange(0, j);
        foreach (var item in Split(t.GetRange(j, from - j), ","))
        {
            if (item.Count < 3 || item[0].Kind != TokKind.Var || !item[1].Is("=")) throw new TSqlError("A SELECT statement that assigns a value to a variable must not be combined with data-retrieval operations.");
            names.Add(item[0].Text);
            if (names.Count > 1) q.Add(new Tok(TokKind.Op, ","));
            q.AddRange(item.GetRange(2, item.Count - 2));
        }
        q.AddRange(t.GetRange(from, t.Count - from));
        long n = 0;
        using (var c = new NpgsqlCommand(Translate(q), Pg))
        using (var r = c.ExecuteReader())
            while (r.Read())
            {
                n++;
                for (int i = 0; i < names.Count; i++) { var v = Lookup(names[i]); v.Value = Conv(v.Type, r.IsDBNull(i) ? null : r.GetValue(i)); }
            }
        rowcount = n;
        Sink.Done(CmdSelect, n, !nocount);
    }

    void Query(string sql, string first)
    {
        int cmd = first == "select" ? CmdSelect : first == "insert" ? CmdInsert : first == "delete" ? CmdDelete : first == "update" ? CmdUpdate : 0;
        using (var c = new NpgsqlCommand(sql, Pg))
        {
            List<Column> cols = null; var rows = new List<object[]>(); long affected;
            var fields = new List<FieldDescription>();
            using (var r = c.ExecuteReader())
            {
                if (r.FieldCount > 0)
                {
                    for (int i = 0; i < r.FieldCount; i++) fields.Add(Types.Field(r, i));
                    while (r.Read()) { var row = new object[r.FieldCount]; r.GetValues(row); rows.Add(row); }
                }
                affected = r.RecordsAffected;
            }
            if (fields.Count > 0)
            {
                cols = Types.Columns(Pg, fields, rows, names);
                Sink.Result(cols, rows);
                rowcount = rows.Count;
                Sink.Done(CmdSelect, rows.Count, !nocount);
            }
            else
            {
                rowcount = Math.Max(affected, 0);
                Sink.Done(cmd, rowcount, cmd != 0 && !nocount);
            }
        }
    }

    // ---- values ----

    public static object Conv(string type, object v)
    {
        if (v == null || v is DBNull) return null;
        string b = type.Split('(')[0];
        var inv = CultureInfo.InvariantCulture;
        if (v is string s && (b == "datetime" || b == "smalldatetime" || b == "date" || b == "datetime2")) return DateTime.Parse(s, CultureInfo.GetCultureInfo("en-US"));
        switch (b)
        {
            case "int": return Convert.ToInt32(v, inv);
            case "tinyint": return Convert.ToByte(v, inv);
            case "smallint": return Convert.ToInt16(v, inv);
            case "bigint": return Convert.ToInt64(v, inv);
            case "bit": return v is string bs ? (bs == "1" || bs.Equals("true", StringComparison.OrdinalIgnoreCase)) : Convert.ToBoolean(v, inv);
            case "money": case "smallmoney": case "decimal": case "numeric": return Convert.ToDecimal(v, inv);
            case "float": case "real": return Convert.ToDouble(v, inv);
            case "datetime": case "smalldatetime": case "date": case "datetime2": return Convert.ToDateTime(v, inv);
            case "char": case "varchar": case "nchar": case "nvarchar": case "text": case "ntext": return v is bool bb ? (bb ? "1" : "0") : Convert.ToString(v, inv);
            default: return v;
        }
    }

    public static string Literal(object v)
    {
        var inv = CultureInfo.InvariantCulture;
        switch (v)
        {
            case null: return "null";
            case DBNull _: return "null";
            case string s: return "'" + s.Replace("'", "''") + "'";
            case bool b: return b ? "1" : "0";
            case DateTime d: return "timestamp '" + d.ToString("yyyy-MM-dd HH:mm:ss.fff", inv) + "'";
            case double d: return "cast(" + d.ToString("R", inv) + " as float8)";
            case float f: return "cast(" + f.ToString("R", inv) + " as float4)";
            case Guid g: return "'" + g + "'";
            case byte[] a: return "'\\x" + Convert.ToHexString(a) + "'::bytea";
            default: return Convert.ToString(v, inv);
        }
    }
}
