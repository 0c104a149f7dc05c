// Stand-in for Microsoft SQL Server (see Program.cs): one client connection. It answers the prelogin
// (no encryption) and the login (accepted, also with Windows authentication: sign-in is not rebuilt),
// and runs SQL batches, RPCs (sp_executesql, stored procedures by name) and transaction-manager requests.
// The control flow of a batch (IF/ELSE, WHILE, BEGIN/END, DECLARE, SET, EXEC, RETURN, @@ROWCOUNT) runs
// here; every statement and expression is handed on to PostgreSQL, which does the work. Stored
// procedures are PostgreSQL functions of the same name: a function returning a set gives a result set,
// OUT parameters give output parameters (the OUT parameter return_status the return status), an integer
// result is the return status. Bulk copies (INSERT BULK and the bulk load message after it) insert their rows.
// CREATE/DROP DATABASE, ALTER DATABASE ... WITH ROLLBACK IMMEDIATE, sp_detach_db and sp_attach_single_file_db go to
// the server (Program.cs).
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using Npgsql;

namespace SqlServerStandIn
{
    /// <summary>
    /// Every TDS message read in Run gets one reply, which is built in a TokenWriter and written
    /// whole. Batches, RPCs, transaction requests and bulk rows run inside Guarded, so any
    /// exception becomes an ERROR token followed by a DONE with the error flag. The PostgreSQL
    /// connection, the variable scope, the transaction number and the row count live on the session
    /// and are shared by every request on it.
    /// </summary>
    internal sealed class Session
    {
        private static readonly Regex BrowseTable = new Regex(@"\bSET\s+NO_BROWSETABLE\s+(ON|OFF)\b;?", RegexOptions.IgnoreCase);

        private readonly Server server;
        private readonly TdsStream tds;
        private NpgsqlConnection pg;
        private string database;
        private long transaction;
        private Dictionary<string, Value> variables = new Dictionary<string, Value>();
        private readonly Dictionary<string, ProcInfo> procedures = new Dictionary<string, ProcInfo>();
        private Dictionary<string, string> names;
        private Dictionary<Tuple<uint, short>, string> domains;
        private TokenWriter reply;
        private bool inProcedure;
        private int rowCount;
        private int returnStatus;

        public Session(Server server, Stream stream)
        {
            this.server = server;
            tds = new TdsStream(stream);
        }

        public void Run()
        {
            try
            {
                for (Tuple<byte, byte, byte[]> message = tds.Read(); message != null; message = tds.Read())
                {
                    if ((message.Item2 & 0x18) != 0 && pg != null)
                    {
                        Reset();
                    }

                    reply = new TokenWriter();
                    var r = new BinaryReader(new MemoryStream(message.Item3), Encoding.Unicode);
                    switch (message.Item1)
                    {
                        case TdsStream.Prelogin:
                            tds.Write(TdsStream.Reply, PreloginReply());
                            continue;
                        case TdsStream.Login7:
                            if (!Login(message.Item3))
                            {
                                tds.Write(TdsStream.Reply, reply.ToArray());
                                return;
                            }

                            break;
                        case TdsStream.Sspi:
                            break;
                        case TdsStream.Batch:
                            SkipHeaders(r);
                            string text = Encoding.Unicode.GetString(message.Item3, (int)r.BaseStream.Position, message.Item3.Length - (int)r.BaseStream.Position);
                            reply.WriteDone(TokenWriter.Done, Guarded(() => RunBatch(text)) ? (ushort)0 : TokenWriter.DoneError, 0, 0);
                            break;
                        case TdsStream.Rpc:
                            SkipHeaders(r);
                            Rpc(r, message.Item3);
                            break;
                        case TdsStream.TransactionManager:
                            SkipHeaders(r);
                            reply.WriteDone(TokenWriter.Done, Guarded(() => TransactionRequest(r)) ? (ushort)0 : TokenWriter.DoneError, 0, 0);
                            break;
                        case BulkLoad:
                            reply.WriteDone(TokenWriter.Done, Guarded(() => BulkRows(r)) ? TokenWriter.DoneCount : TokenWriter.DoneError, 0, rowCount);
                            break;
                        case TdsStream.Attention:
                            reply.WriteDone(TokenWriter.Done, TokenWriter.DoneAttention, 0, 0);
                            break;
                        default:
                            reply.WriteMessage(50000, 1, 16, "The stand-in does not take TDS messages of type " + message.Item1 + ".", null, 0);
                            reply.WriteDone(TokenWriter.Done, TokenWriter.DoneError, 0, 0);
                            break;
                    }

                    tds.Write(TdsStream.Reply, reply.ToArray());
                }
            }
            catch (IOException)
            {
            }
            finally
            {
                pg?.Dispose();
            }
        }

        private static byte[] PreloginReply()
        {
            // VERSION 16.0.2000, ENCRYPTION not supported, INSTOPT, THREADID, MARS off.
            byte[][] options = { new byte[] { 16, 0, 0x07, 0xD0, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[0], new byte[] { 0 } };
            var header = new MemoryStream();
            var data = new MemoryStream();
            int offset = options.Length * 5 + 1;
            for (int i = 0; i < options.Length; i++)
            {
                header.WriteByte((byte)i);
                header.WriteByte((byte)((offset + data.Length) >> 8));
                header.WriteByte((byte)(offset + data.Length));
                header.WriteByte(0);
                header.WriteByte((byte)options[i].Length);
                data.Write(options[i], 0, options[i].Length);
            }

            header.WriteByte(0xFF);
            data.WriteTo(header);
            return header.ToArray();
        }

        private bool Login(byte[] login)
        {
            int offset = BitConverter.ToUInt16(login, 68);
            int length = BitConverter.ToUInt16(login, 70);
            string name = Encoding.Unicode.GetString(login, offset, length * 2);
            if (name.Length == 0)
            {
                name = "master";
            }

            try
            {
                Open(name);
            }
            catch (PostgresException ex) when (ex.SqlState == "3D000")
            {
                reply.WriteMessage(4060, 1, 11, "Cannot open database \"" + name + "\" requested by the login. The login failed.", null, 1);
                reply.WriteDone(TokenWriter.Done, TokenWriter.DoneError, 0, 0);
                return false;
            }

            reply.WriteEnvChange(1, database, "master");
            reply.WriteEnvChange(7, TdsType.Collation, new byte[0]);
            reply.WriteEnvChange(2, "us_english", string.Empty);
            reply.WriteLoginAck();
            reply.WriteEnvChange(4, tds.PacketSize.ToString(), tds.PacketSize.ToString());
            reply.WriteDone(TokenWriter.Done, 0, 0, 0);
            return true;
        }

        private void Open(string name)
        {
            NpgsqlConnection connection = server.Connect(name);
            pg?.Dispose();
            pg = connection;
            database = name;
            procedures.Clear();
            names = new Dictionary<string, string>();
            using (var cmd = new NpgsqlCommand("SELECT lower_name, name FROM tsql.names", pg))
            using (NpgsqlDataReader r = cmd.ExecuteReader())
            {
                while (r.Read())
                {
                    names[r.GetString(0)] = r.GetString(1);
                }
            }

            LoadDomains();
        }

        /// <summary>The columns of tables and views declared as tsql.tinyint or tsql.bit, whose values go out as tinyint or bit.</summary>
        private void LoadDomains()
        {
            domains = new Dictionary<Tuple<uint, short>, string>();
            using (var cmd = new NpgsqlCommand("SELECT a.attrelid, a.attnum, t.typname FROM pg_attribute a JOIN pg_type t ON t.oid = a.atttypid"
                + " JOIN pg_namespace n ON n.oid = t.typnamespace WHERE n.nspname = 'tsql' AND t.typtype = 'd'", pg))
            using (NpgsqlDataReader r = cmd.ExecuteReader())
            {
                while (r.Read())
                {
                    domains[Tuple.Create(r.GetFieldValue<uint>(0), r.GetInt16(1))] = r.GetString(2);
                }
            }
        }

        private void Reset()
        {
            // Reset rolls back an open transaction whichever reset flag Run saw, 0x08 or 0x10, and
            // it only drops temporary objects. SQL Server keeps the transaction when 0x10 (reset
            // without touching the transaction) is set.
            if (transaction != 0)
            {
                Pg("ROLLBACK");
                transaction = 0;
            }

            Pg("DISCARD TEMP");
        }

        private static void SkipHeaders(BinaryReader r)
        {
            int length = r.ReadInt32();
            r.BaseStream.Position = length;
        }

        /// <summary>Runs the work; an error goes to the reply as an ERROR token and ends the work (false).</summary>
        private bool Guarded(Action work)
        {
            // Here any error ends the whole batch or procedure. In SQL Server, many errors end
            // only their statement, and the batch then goes on with the next statement. A
            // duplicate key (2627) with XACT_ABORT off is one example.
            try
            {
                work();
                return true;
            }
            catch (Exception ex)
            {
                SqlError error = SqlError.From(ex);
                if (Server.Trace)
                {
                    Console.Error.WriteLine("[" + database + "] error " + error.Number + ": " + error.Message);
                }

                reply.WriteMessage(error.Number, 1, error.Severity, error.Message, null, error.Line);
                return false;
            }
        }

        #region Requests

        private void Rpc(BinaryReader r, byte[] payload)
        {
            while (r.BaseStream.Position < r.BaseStream.Length)
            {
                int nameLength = r.ReadUInt16();
                string name = nameLength == 0xFFFF ? ProcedureName(r.ReadUInt16()) : new string(r.ReadChars(nameLength));
                r.ReadUInt16();
                var parameters = new List<Parameter>();
                while (r.BaseStream.Position < r.BaseStream.Length)
                {
                    byte next = payload[r.BaseStream.Position];
                    if (next == 0xFF || next == 0xFE || next == 0x80)
                    {
                        r.ReadByte();
                        break;
                    }

                    var p = new Parameter { Name = new string(r.ReadChars(r.ReadByte())) };
                    p.Output = (r.ReadByte() & 1) != 0;
                    p.Type = TdsType.Read(r);
                    p.Value = Value.FromTds(p.Type.ReadValue(r, true), p.Type);
                    parameters.Add(p);
                }

                bool last = r.BaseStream.Position >= r.BaseStream.Length;
                inProcedure = true;
                returnStatus = 0;
                variables = new Dictionary<string, Value>();
                bool ok = Guarded(() => RunRpc(name, parameters));
                inProcedure = false;
                if (ok)
                {
                    reply.WriteReturnStatus(returnStatus);
                    for (int i = 0; i < parameters.Count; i++)
                    {
                        if (parameters[i].Output)
                        {
                            reply.WriteReturnValue(i, parameters[i].Name, parameters[i].Type, parameters[i].Value.Data);
                        }
                    }
                }

                reply.WriteDone(TokenWriter.DoneProc, (ushort)((last ? 0 : TokenWriter.DoneMore) | (ok ? 0 : TokenWriter.DoneError)), 0, 0);
            }
        }

        private static string ProcedureName(int id)
        {
            // Only procedure id 10 (sp_executesql) runs here, and every other id throws. SQL
            // Server also takes the other ids of the TDS RPC list, such as sp_prepare, sp_execute
            // and sp_cursoropen.
            switch (id)
            {
                case 10: return "sp_executesql";
                default: throw new NotSupportedException("The stand-in does not run the system procedure " + id + ".");
            }
        }

        private void RunRpc(string name, List<Parameter> parameters)
        {
            if (name.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
            {
                foreach (Parameter p in parameters.Skip(2))
                {
                    variables[p.Name.ToLowerInvariant()] = p.Value;
                }

                RunBatch((string)parameters[0].Value.Data);
                foreach (Parameter p in parameters.Skip(2).Where(p => p.Output))
                {
                    p.Value = variables[p.Name.ToLowerInvariant()];
                }

                return;
            }

            var args = parameters.Select(p => new Argument { Name = p.Name, Value = p.Value, Output = p.Output }).ToList();
            returnStatus = Call(SplitName(name), args);
            for (int i = 0; i < parameters.Count; i++)
            {
                parameters[i].Value = args[i].Value;
            }
        }

        private void TransactionRequest(BinaryReader r)
        {
            int request = r.ReadUInt16();
            switch (request)
            {
                case 5:
                    // The isolation level byte of the begin request is read and dropped, so the
                    // transaction keeps PostgreSQL's level. SQL Server sets the level that the
                    // request names.
                    r.ReadByte();
                    Begin();
                    break;
                case 7:
                case 8:
                    string name = new string(r.ReadChars(r.ReadByte()));
                    byte flags = r.BaseStream.Position < r.BaseStream.Length ? r.ReadByte() : (byte)0;
                    if (request == 8 && name.Length > 0)
                    {
                        Pg("ROLLBACK TO SAVEPOINT " + Translator.Quote(name));
                        break;
                    }

                    End(request == 7);
                    if ((flags & 1) != 0)
                    {
                        Begin();
                    }

                    break;
                case 9:
                    Pg("SAVEPOINT " + Translator.Quote(new string(r.ReadChars(r.ReadByte()))));
                    break;
                default:
                    throw new NotSupportedException("The stand-in does not take transaction requests of type " + request + ".");
            }
        }

        private void Begin()
        {
            Pg("BEGIN");
            transaction = server.NextTransaction();
            reply.WriteEnvChange(8, BitConverter.GetBytes(transaction), new byte[0]);
        }

        private void End(bool commit)
        {
            if (transaction == 0)
            {
                // A ROLLBACK with no open transaction also gets 3902 and the COMMIT text here. SQL
                // Server reports 3903 for a ROLLBACK.
                throw new SqlError(3902, "The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION.");
            }

            long ended = transaction;
            transaction = 0;
            reply.WriteEnvChange(commit ? (byte)9 : (byte)10, new byte[0], BitConverter.GetBytes(ended));
            Pg(commit ? "COMMIT" : "ROLLBACK");
        }

        #endregion

        #region Batches and statements

        private void RunBatch(string sql)
        {
            var parser = new TSql160Parser(true);
            var script = (TSqlScript)parser.Parse(new StringReader(BrowseTable.Replace(sql, string.Empty)), out IList<ParseError> errors);
            if (errors.Count > 0)
            {
                throw new SqlError(102, errors[0].Message, 15, errors[0].Line);
            }

            foreach (TSqlStatement statement in script.Batches.SelectMany(b => b.Statements))
            {
                if (!Run(statement))
                {
                    break;
                }
            }
        }

        /// <summary>Runs a statement; false once RETURN is reached.</summary>
        private bool Run(TSqlStatement s)
        {
            switch (s)
            {
                case BeginEndBlockStatement block:
                    return block.StatementList.Statements.All(Run);
                case IfStatement test:
                    if (Test(test.Predicate))
                    {
                        return Run(test.ThenStatement);
                    }

                    return test.ElseStatement == null || Run(test.ElseStatement);
                case WhileStatement loop:
                    while (Test(loop.Predicate))
                    {
                        if (!Run(loop.Statement))
                        {
                            return false;
                        }
                    }

                    return true;
                case DeclareVariableStatement declare:
                    foreach (DeclareVariableElement d in declare.Declarations)
                    {
                        string type = Translator.TypeName(d.DataType);
                        variables[d.VariableName.Value.ToLowerInvariant()] = d.Value == null ? new Value(DBNull.Value, type) : Eval(d.Value, type);
                    }

                    return true;
                case SetVariableStatement set:
                    string target = set.Variable.Name.ToLowerInvariant();
                    // Assigning a variable leaves @@ROWCOUNT as it was here. In SQL Server, SET
                    // @variable sets @@ROWCOUNT to 1.
                    variables[target] = Eval(set.Expression, variables.TryGetValue(target, out Value old) ? old.Type : null);
                    return true;
                case ExecuteStatement exec:
                    Execute(exec.ExecuteSpecification);
                    return true;
                case ReturnStatement ret:
                    if (ret.Expression != null)
                    {
                        returnStatus = System.Convert.ToInt32(Eval(ret.Expression, "integer").Data);
                    }

                    return false;
                case BeginTransactionStatement _:
                    Begin();
                    return true;
                case CommitTransactionStatement _:
                    End(true);
                    return true;
                case RollbackTransactionStatement _:
                    End(false);
                    return true;
                case PrintStatement print:
                    reply.WriteMessage(0, 1, 0, System.Convert.ToString(Eval(print.Expression, "text").Data), null, 0);
                    return true;
                case RaiseErrorStatement raise:
                    string message = System.Convert.ToString(Eval(raise.FirstParameter, "text").Data);
                    int severity = System.Convert.ToInt32(Eval(raise.SecondParameter, "integer").Data);
                    // RAISERROR with severity 11 or more throws here, which ends the batch. In SQL
                    // Server, outside TRY, it only sends the error and the batch goes on. Its
                    // further arguments are also not substituted into the message, as SQL Server
                    // does for %d or %s.
                    if (severity > 10)
                    {
                        throw new SqlError(50000, message, (byte)severity);
                    }

                    reply.WriteMessage(50000, 1, (byte)severity, message, null, 0);
                    return true;
                case ThrowStatement thrown:
                    throw new SqlError(System.Convert.ToInt32(Eval(thrown.ErrorNumber, "integer").Data), System.Convert.ToString(Eval(thrown.Message, "text").Data));
                case UseStatement use:
                    Open(use.DatabaseName.Value);
                    reply.WriteEnvChange(1, use.DatabaseName.Value, database);
                    return true;
                case PredicateSetStatement set when (set.Options & SetOptions.FmtOnly) != 0:
                    fmtOnly = set.IsOn;
                    return true;
                case InsertBulkStatement bulk:
                    bulkTarget = bulk;
                    return true;
                case CreateDatabaseStatement create:
                    var files = create.FileGroups.SelectMany(g => g.FileDeclarations).Select(f => Tuple.Create(f, 0)).Concat(create.LogOn.Select(f => Tuple.Create(f, 1)))
                        .Select(f => Tuple.Create(f.Item1.Options.OfType<NameFileDeclarationOption>().FirstOrDefault()?.LogicalFileName.Value,
                            f.Item1.Options.OfType<FileNameFileDeclarationOption>().First().OSFileName.Value, f.Item2)).ToList();
                    if (create.AttachMode != AttachMode.None && files.Count > 0)
                    {
                        server.AttachDatabase(create.DatabaseName.Value, files[0].Item2);
                    }
                    else
                    {
                        server.CreateDatabase(create.DatabaseName.Value, files);
                    }

                    return true;
                case AlterDatabaseSetStatement alter when alter.Termination != null:
                    server.EndSessions(alter.DatabaseName.Value, pg.ProcessID);
                    return true;
                case DropDatabaseStatement drop:
                    foreach (Identifier name in drop.Databases)
                    {
                        server.DropDatabase(name.Value);
                    }

                    return true;
                // These SET statements are accepted here and change nothing. In SQL Server they
                // change session options; SET ROWCOUNT, for example, caps the rows that later
                // statements return or change.
                case SetOnOffStatement _:
                case SetCommandStatement _:
                case SetTransactionIsolationLevelStatement _:
                case SetTextSizeStatement _:
                case SetRowCountStatement _:
                    return true;
                default:
                    Statement(s);
                    return true;
            }
        }

        /// <summary>Hands a statement on to PostgreSQL and sends its result set or row count.</summary>
        private void Statement(TSqlStatement s)
        {
            var used = new List<string>();
            var textNames = new Dictionary<string, string>();
            string sql = Translator.Translate(s, used, textNames);
            var query = (s as SelectStatement)?.QueryExpression as QuerySpecification;
            List<SelectSetVariable> assigned = query?.SelectElements.OfType<SelectSetVariable>().ToList();
            using (NpgsqlCommand cmd = Command(sql, used))
            using (NpgsqlDataReader r = cmd.ExecuteReader())
            {
                if (r.FieldCount == 0)
                {
                    rowCount = Math.Max(r.RecordsAffected, 0);
                    ushort command = s is InsertStatement ? (ushort)0xC3 : s is DeleteStatement ? (ushort)0xC4 : s is UpdateStatement ? (ushort)0xC5 : (ushort)0;
                    reply.WriteDone(DoneToken, (ushort)(TokenWriter.DoneMore | (r.RecordsAffected >= 0 ? TokenWriter.DoneCount : 0)), command, rowCount);
                }
                else if (assigned != null && assigned.Count > 0)
                {
                    rowCount = 0;
                    while (r.Read())
                    {
                        rowCount++;
                        for (int i = 0; i < assigned.Count; i++)
                        {
                            variables[assigned[i].Variable.Name.ToLowerInvariant()] = new Value(r.GetValue(i), r.GetDataTypeName(i));
                        }
                    }

                    reply.WriteDone(DoneToken, TokenWriter.DoneMore | TokenWriter.DoneCount, 0xC1, rowCount);
                }
                else
                {
                    WriteResult(r, textNames);
                }
            }

            if (s is CreateTableStatement || s is AlterTableStatement || s is ViewStatementBody)
            {
                LoadDomains();
            }
        }

        private byte DoneToken => inProcedure ? TokenWriter.DoneInProc : TokenWriter.Done;

        private NpgsqlCommand Command(string sql, List<string> used)
        {
            if (Server.Trace)
            {
                Console.Error.WriteLine("[" + database + "] " + sql);
            }

            var cmd = new NpgsqlCommand(sql, pg);
            foreach (string name in used)
            {
                Value value = Variable(name);
                string type = BindType(value.Type);
                var p = new NpgsqlParameter { Value = BindValue(value.Data, type) };
                // A NULL sent as a string (SqlClient's type for DBNull without a type) takes the type of its column.
                if (type != null && !(type == "text" && p.Value is DBNull))
                {
                    p.DataTypeName = type;
                }

                cmd.Parameters.Add(p);
            }

            return cmd;
        }

        /// <summary>The name Npgsql binds a type under: no length, precision or domain.</summary>
        private static string BindType(string type)
        {
            if (type == null)
            {
                return null;
            }

            type = Regex.Replace(type, @"\(.*\)", string.Empty).Trim();
            switch (type)
            {
                case "tsql.tinyint": case "tsql.bit": case "tinyint": case "bit": return "integer";
                case "varchar": case "char": case "character varying": case "character": case "xml": case "unknown": case "name": return "text";
                case "timestamp": return "timestamp without time zone";
                case "timestamptz": return "timestamp with time zone";
                case "time": return "time without time zone";
                default: return type;
            }
        }

        private static object BindValue(object data, string type)
        {
            if (data == null || data is DBNull || type == null)
            {
                return data ?? DBNull.Value;
            }

            var culture = System.Globalization.CultureInfo.InvariantCulture;
            switch (type)
            {
                case "smallint": return System.Convert.ToInt16(data, culture);
                case "integer": return System.Convert.ToInt32(data, culture);
                case "bigint": return System.Convert.ToInt64(data, culture);
                case "numeric": return System.Convert.ToDecimal(data, culture);
                case "real": return System.Convert.ToSingle(data, culture);
                case "double precision": return System.Convert.ToDouble(data, culture);
                case "text": return data is byte[] ? data : System.Convert.ToString(data, culture);
                case "timestamp without time zone": return data is DateTimeOffset o ? o.DateTime : System.Convert.ToDateTime(data, culture);
                default: return data;
            }
        }

        private Value Variable(string name)
        {
            switch (name)
            {
                case "@@rowcount": return new Value(rowCount, "integer");
                // @@ERROR is always 0 in this stub. SQL Server gives the number of the error
                // raised by the previous statement.
                case "@@error": return new Value(0, "integer");
                // @@TRANCOUNT is only ever 0 or 1 here. SQL Server counts each nested BEGIN
                // TRANSACTION.
                case "@@trancount": return new Value(transaction == 0 ? 0 : 1, "integer");
                case "@@spid": return new Value(pg.ProcessID, "integer");
                // The server name is a fixed value here. SQL Server gives the name of its own
                // server and instance.
                case "@@servername": return new Value("SQLSTANDIN", "text");
                case "@@version": return new Value("Microsoft SQL Server stand-in on PostgreSQL " + pg.ServerVersion, "text");
            }

            if (!variables.TryGetValue(name, out Value value))
            {
                throw new SqlError(137, "Must declare the scalar variable \"" + name + "\".");
            }

            return value;
        }

        /// <summary>The value of an expression, computed by PostgreSQL (variables and literals directly).</summary>
        private Value Eval(ScalarExpression e, string type)
        {
            switch (e)
            {
                case VariableReference v:
                    return Relabel(Variable(v.Name.ToLowerInvariant()), type);
                case GlobalVariableExpression g:
                    return Relabel(Variable(g.Name.ToLowerInvariant()), type);
                case NullLiteral _:
                    return new Value(DBNull.Value, type);
            }

            var used = new List<string>();
            string sql = "SELECT (" + Translator.Translate(e, used, new Dictionary<string, string>()) + ")" + (type == null ? string.Empty : "::" + type);
            using (NpgsqlCommand cmd = Command(sql, used))
            using (NpgsqlDataReader r = cmd.ExecuteReader())
            {
                r.Read();
                return new Value(r.GetValue(0), type ?? r.GetDataTypeName(0));
            }
        }

        private static Value Relabel(Value value, string type)
        {
            return type == null || value.Data is DBNull ? new Value(value.Data, type ?? value.Type) : value.Type == type ? value : new Value(value.Data, type);
        }

        private bool Test(BooleanExpression predicate)
        {
            var used = new List<string>();
            string sql = "SELECT CASE WHEN " + Translator.Translate(predicate, used, new Dictionary<string, string>()) + " THEN 1 ELSE 0 END";
            using (NpgsqlCommand cmd = Command(sql, used))
            {
                return (int)cmd.ExecuteScalar() == 1;
            }
        }

        private void Execute(ExecuteSpecification spec)
        {
            if (spec.ExecutableEntity is ExecutableStringList strings)
            {
                var text = new StringBuilder();
                foreach (ValueExpression part in strings.Strings)
                {
                    text.Append(Eval(part, "text").Data);
                }

                Dictionary<string, Value> outer = variables;
                variables = new Dictionary<string, Value>();
                try
                {
                    RunBatch(text.ToString());
                }
                finally
                {
                    variables = outer;
                }

                return;
            }

            var procedure = (ExecutableProcedureReference)spec.ExecutableEntity;
            SchemaObjectName name = procedure.ProcedureReference.ProcedureReference.Name;
            var args = procedure.Parameters.Select(p => new Argument
            {
                Name = p.Variable?.Name,
                Value = Eval(p.ParameterValue, null),
                Output = p.IsOutput,
                Target = (p.ParameterValue as VariableReference)?.Name.ToLowerInvariant()
            }).ToList();
            int status;
            if (name.BaseIdentifier.Value.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
            {
                Dictionary<string, Value> outer = variables;
                variables = args.Skip(2).ToDictionary(a => a.Name.ToLowerInvariant(), a => a.Value);
                try
                {
                    RunBatch((string)args[0].Value.Data);
                }
                finally
                {
                    variables = outer;
                }

                status = 0;
            }
            else if (name.BaseIdentifier.Value.Equals("sp_detach_db", StringComparison.OrdinalIgnoreCase))
            {
                server.DetachDatabase(ArgumentText(args, "@dbname", 0));
                status = 0;
            }
            else if (name.BaseIdentifier.Value.Equals("sp_attach_single_file_db", StringComparison.OrdinalIgnoreCase))
            {
                server.AttachDatabase(ArgumentText(args, "@dbname", 0), ArgumentText(args, "@physname", 1));
                status = 0;
            }
            else
            {
                status = Call(Tuple.Create(name.SchemaIdentifier?.Value, name.BaseIdentifier.Value), args);
            }

            foreach (Argument a in args.Where(a => a.Output && a.Target != null))
            {
                variables[a.Target] = a.Value;
            }

            if (spec.Variable != null)
            {
                variables[spec.Variable.Name.ToLowerInvariant()] = new Value(status, "integer");
            }
        }

        /// <summary>The text of the argument of that name, else of that position.</summary>
        private static string ArgumentText(List<Argument> args, string name, int position)
        {
            Argument a = args.FirstOrDefault(x => name.Equals(x.Name, StringComparison.OrdinalIgnoreCase)) ?? (position < args.Count ? args[position] : null);
            return a == null ? null : System.Convert.ToString(a.Value.Data);
        }

        #endregion

        #region Stored procedures

        private static Tuple<string, string> SplitName(string name)
        {
            string[] parts = name.Split('.').Select(p => p.Trim().Trim('[', ']', '"')).ToArray();
            return Tuple.Create(parts.Length > 1 ? parts[parts.Length - 2] : null, parts[parts.Length - 1]);
        }

        /// <summary>Calls the function that stands for the procedure; returns its return status.</summary>
        private int Call(Tuple<string, string> name, List<Argument> args)
        {
            string schema = (name.Item1 == null || name.Item1.Length == 0 || name.Item1.Equals("dbo", StringComparison.OrdinalIgnoreCase) ? "public" : name.Item1).ToLowerInvariant();
            ProcInfo info = Procedure(schema, name.Item2.ToLowerInvariant());
            var call = new StringBuilder("SELECT * FROM " + Translator.Quote(schema) + "." + Translator.Quote(name.Item2) + "(");
            var used = new List<string>();
            var outer = variables;
            variables = new Dictionary<string, Value>();
            for (int i = 0; i < args.Count; i++)
            {
                string arg = args[i].Name == null ? (i < info.Inputs.Count ? info.Inputs[i] : null) : args[i].Name.TrimStart('@').ToLowerInvariant();
                // An argument that names no input of the function is skipped without an error, and
                // so is a positional one past the last input. SQL Server rejects these with error
                // 8145 (not a parameter) or 8144 (too many arguments).
                if (arg == null || !info.Inputs.Contains(arg))
                {
                    continue;
                }

                string variable = "@" + arg;
                variables[variable] = args[i].Value;
                used.Add(variable);
                call.Append(used.Count > 1 ? ", " : string.Empty).Append(Translator.Quote(arg)).Append(" => $").Append(used.Count);
            }

            call.Append(')');
            int status = 0;
            try
            {
                using (NpgsqlCommand cmd = Command(call.ToString(), used))
                using (NpgsqlDataReader r = cmd.ExecuteReader())
                {
                    if (info.ReturnsSet || (!info.HasOutputs && info.ReturnType != "integer" && info.ReturnType != "void"))
                    {
                        WriteResult(r, names);
                    }
                    else if (r.Read())
                    {
                        if (info.HasOutputs)
                        {
                            for (int c = 0; c < r.FieldCount; c++)
                            {
                                // A procedure with output parameters gives its return status as the OUT parameter return_status.
                                if (r.GetName(c) == "return_status" && !r.IsDBNull(c))
                                {
                                    status = r.GetInt32(c);
                                }

                                Argument a = args.FirstOrDefault(x => x.Output && x.Name != null && x.Name.TrimStart('@').Equals(r.GetName(c), StringComparison.OrdinalIgnoreCase));
                                if (a != null)
                                {
                                    a.Value = new Value(r.GetValue(c), a.Value.Type);
                                }
                            }
                        }
                        else if (info.ReturnType == "integer" && !r.IsDBNull(0))
                        {
                            status = r.GetInt32(0);
                        }
                    }
                }
            }
            finally
            {
                variables = outer;
            }

            return status;
        }

        private ProcInfo Procedure(string schema, string name)
        {
            string key = schema + "." + name;
            if (procedures.TryGetValue(key, out ProcInfo info))
            {
                return info;
            }

            using (var cmd = new NpgsqlCommand("SELECT p.proargnames, p.proargmodes::text[], p.proretset, p.prorettype::regtype::text FROM pg_proc p"
                + " JOIN pg_namespace n ON n.oid = p.pronamespace WHERE n.nspname = $1 AND p.proname = $2", pg))
            {
                cmd.Parameters.Add(new NpgsqlParameter { Value = schema });
                cmd.Parameters.Add(new NpgsqlParameter { Value = name });
                using (NpgsqlDataReader r = cmd.ExecuteReader())
                {
                    if (!r.Read())
                    {
                        throw new SqlError(2812, "Could not find stored procedure '" + name + "'.");
                    }

                    string[] argNames = r.IsDBNull(0) ? new string[0] : r.GetFieldValue<string[]>(0);
                    string[] modes = r.IsDBNull(1) ? argNames.Select(_ => "i").ToArray() : r.GetFieldValue<string[]>(1);
                    info = new ProcInfo
                    {
                        Inputs = argNames.Where((a, i) => modes[i] == "i" || modes[i] == "b").ToList(),
                        HasOutputs = modes.Any(m => m == "o" || m == "b"),
                        ReturnsSet = r.GetBoolean(2),
                        ReturnType = r.GetString(3)
                    };
                }
            }

            procedures[key] = info;
            return info;
        }

        #endregion

        #region Results

        /// <summary>Sends the rows of the reader as a result set: COLMETADATA, ROWs and DONE.</summary>
        private void WriteResult(NpgsqlDataReader r, IDictionary<string, string> textNames)
        {
            var rows = new List<object[]>();
            while (!fmtOnly && r.Read())
            {
                var row = new object[r.FieldCount];
                for (int i = 0; i < row.Length; i++)
                {
                    row[i] = r.IsDBNull(i) ? DBNull.Value : ReadValue(r, i);
                }

                rows.Add(row);
            }

            var columns = new List<Column>();
            var schema = r.GetColumnSchema();
            for (int i = 0; i < r.FieldCount; i++)
            {
                string name = r.GetName(i);
                string original;
                name = name == "?column?" ? string.Empty : textNames.TryGetValue(name, out original) || names.TryGetValue(name, out original) ? original : name;
                string domain = schema[i].TableOID != 0 && domains.TryGetValue(Tuple.Create(schema[i].TableOID, (short)schema[i].ColumnAttributeNumber.GetValueOrDefault()), out string d) ? d : null;
                columns.Add(new Column { Name = name, Type = ColumnType(domain ?? r.GetDataTypeName(i), schema[i], rows, i) });
            }

            rowCount = rows.Count;
            reply.WriteColumns(columns);
            foreach (object[] row in rows)
            {
                reply.WriteRow(columns, row);
            }

            reply.WriteDone(DoneToken, TokenWriter.DoneMore | TokenWriter.DoneCount, 0xC1, rows.Count);
        }

        private static object ReadValue(NpgsqlDataReader r, int i)
        {
            try
            {
                object value = r.GetValue(i);
                return value is uint u ? (object)(long)u : value;
            }
            catch (InvalidCastException)
            {
                return r.GetFieldValue<string>(i);
            }
        }

        private static TdsType ColumnType(string pgType, Npgsql.Schema.NpgsqlDbColumn schema, List<object[]> rows, int i)
        {
            switch (Regex.Replace(pgType, @"\(.*\)", string.Empty))
            {
                case "tinyint": return new TdsType(TdsType.IntN, 1);
                case "bit": case "boolean": return new TdsType(TdsType.BitN, 1);
                case "smallint": return new TdsType(TdsType.IntN, 2);
                case "integer": return new TdsType(TdsType.IntN, 4);
                case "bigint": case "oid": return new TdsType(TdsType.IntN, 8);
                case "real": return new TdsType(TdsType.FltN, 4);
                case "double precision": return new TdsType(TdsType.FltN, 8);
                case "numeric":
                case "money":
                    int scale = schema.NumericScale ?? rows.Select(row => row[i] is decimal m ? (int)((decimal.GetBits(m)[3] >> 16) & 0xFF) : 0).DefaultIfEmpty(0).Max();
                    return new TdsType(TdsType.DecimalN, 17, (byte)(schema.NumericPrecision ?? 38), (byte)scale);
                case "timestamp without time zone": case "timestamp with time zone": return new TdsType(TdsType.DateTimeN, 8);
                case "date": return new TdsType(TdsType.DateN);
                case "uuid": return new TdsType(TdsType.Guid, 16);
                case "bytea":
                    return new TdsType(TdsType.VarBinary, rows.All(row => !(row[i] is byte[] b) || b.Length <= 8000) ? 8000 : -1);
                default:
                    int length = schema.ColumnSize ?? rows.Select(row => row[i] is DBNull ? 0 : System.Convert.ToString(row[i], System.Globalization.CultureInfo.InvariantCulture).Length).DefaultIfEmpty(0).Max();
                    return new TdsType(TdsType.NVarChar, length <= 4000 ? Math.Max(length, 1) * 2 : -1);
            }
        }

        private void Pg(string sql)
        {
            using (var cmd = new NpgsqlCommand(sql, pg))
            {
                cmd.ExecuteNonQuery();
            }
        }

        #endregion

        #region Bulk copy

        /// <summary>TDS message type of the rows of a bulk copy (after its INSERT BULK statement).</summary>
        private const byte BulkLoad = 7;

        /// <summary>Whether result sets go out without rows (SET FMTONLY ON, as a bulk copy reads its target's columns).</summary>
        private bool fmtOnly;

        /// <summary>The INSERT BULK statement whose rows the next bulk load message brings.</summary>
        private InsertBulkStatement bulkTarget;

        /// <summary>Inserts the rows of a bulk load message (COLMETADATA, ROWs, DONE) into the table of the INSERT BULK before it.</summary>
        private void BulkRows(BinaryReader r)
        {
            if (bulkTarget == null || r.ReadByte() != 0x81)
            {
                throw new SqlError(4819, "Cannot bulk load: no INSERT BULK statement precedes the rows.");
            }

            var columns = new List<Tuple<string, TdsType>>();
            for (int count = r.ReadUInt16(), i = 0; i < count; i++)
            {
                r.ReadUInt32();
                r.ReadUInt16();
                TdsType type = TdsType.Read(r);
                if (type.Code == TdsType.Text || type.Code == TdsType.NText || type.Code == TdsType.Image)
                {
                    for (int parts = r.ReadByte(); parts > 0; parts--)
                    {
                        r.ReadChars(r.ReadUInt16());
                    }
                }

                columns.Add(Tuple.Create(new string(r.ReadChars(r.ReadByte())), type));
            }

            var names = new Dictionary<string, string>();
            // The options of INSERT BULK, such as CHECK_CONSTRAINTS, FIRE_TRIGGERS and KEEP_NULLS,
            // are not read here. Each row becomes a plain INSERT, whereas SQL Server applies those
            // options to the whole load.
            string table = Translator.Translate(bulkTarget.To, new List<string>(), names);
            var used = columns.Select((c, i) => "@c" + i).ToList();
            string insert = "INSERT INTO " + table + " (" + string.Join(", ", columns.Select(c => Translator.Quote(c.Item1))) + ") VALUES ("
                + string.Join(", ", used.Select((u, i) => "$" + (i + 1))) + ")";
            bulkTarget = null;
            int rows = 0;
            for (byte token = r.ReadByte(); token == 0xD1; token = r.ReadByte())
            {
                for (int i = 0; i < columns.Count; i++)
                {
                    variables[used[i]] = Value.FromTds(columns[i].Item2.ReadValue(r), columns[i].Item2);
                }

                using (NpgsqlCommand cmd = Command(insert, used))
                {
                    cmd.ExecuteNonQuery();
                }

                rows++;
            }

            rowCount = rows;
        }

        #endregion

        private sealed class Parameter
        {
            public string Name;
            public bool Output;
            public TdsType Type;
            public Value Value;
        }

        private sealed class Argument
        {
            public string Name;
            public Value Value;
            public bool Output;
            public string Target;
        }

        private sealed class ProcInfo
        {
            public List<string> Inputs;
            public bool HasOutputs;
            public bool ReturnsSet;
            public string ReturnType;
        }
    }

    /// <summary>A value with the PostgreSQL type it is bound as (null: as PostgreSQL infers it).</summary>
    internal sealed class Value
    {
        public Value(object data, string type)
        {
            Data = data is bool b ? (object)(b ? 1 : 0) : data is byte y ? (int)y : data;
            Type = type;
        }

        public object Data { get; }

        public string Type { get; }

        public static Value FromTds(object data, TdsType type)
        {
            switch (type.Code)
            {
                case TdsType.IntN: case TdsType.Int1: case TdsType.Int2: case TdsType.Int4: case TdsType.Int8:
                    return new Value(data, type.Length == 8 ? "bigint" : type.Length == 4 ? "integer" : "smallint");
                case TdsType.BitN: case TdsType.Bit: return new Value(data, "integer");
                case TdsType.FltN: case TdsType.Flt4: case TdsType.Flt8: return new Value(data, type.Length == 4 ? "real" : "double precision");
                case TdsType.DecimalN: case TdsType.NumericN: case TdsType.MoneyN: case TdsType.Money: case TdsType.Money4: return new Value(data, "numeric");
                case TdsType.DateTimeN: case TdsType.DateTime: case TdsType.DateTime4: case TdsType.DateTime2N: return new Value(data, "timestamp");
                case TdsType.DateTimeOffsetN: return new Value(data, "timestamptz");
                case TdsType.DateN: return new Value(data, "date");
                case TdsType.TimeN: return new Value(data, "time");
                case TdsType.Guid: return new Value(data, "uuid");
                case TdsType.VarBinary: case TdsType.Binary: case TdsType.Image: return new Value(data, "bytea");
                default: return new Value(data, "text");
            }
        }
    }

    /// <summary>An error as SQL Server reports it: number, severity, message, line.</summary>
    internal sealed class SqlError : Exception
    {
        public SqlError(int number, string message, byte severity = 16, int line = 1)
            : base(message)
        {
            Number = number;
            Severity = severity;
            Line = line;
        }

        public int Number { get; }

        public byte Severity { get; }

        public int Line { get; }

        /// <summary>The SQL Server error for an exception of PostgreSQL or of the stand-in.</summary>
        public static SqlError From(Exception ex)
        {
            if (ex is SqlError error)
            {
                return error;
            }

            if (ex is PostgresException pg)
            {
                int number;
                switch (pg.SqlState)
                {
                    case "23505": number = 2627; break;
                    case "23503": number = 547; break;
                    case "23502": number = 515; break;
                    case "42P01": number = 208; break;
                    case "42703": number = 207; break;
                    case "42883": number = 195; break;
                    case "42601": number = 102; break;
                    case "40P01": number = 1205; break;
                    case "22001": number = 8152; break;
                    case "22003": number = 8115; break;
                    case "22012": number = 8134; break;
                    default: number = 50000; break;
                }

                return new SqlError(number, pg.MessageText + (pg.Detail == null ? string.Empty : " " + pg.Detail));
            }

            return new SqlError(50000, ex.Message);
        }
    }
}
