/*
 * Evaluates XPath expressions against XPathNavigatorEx documents, using a custom XsltContext that
 * adds report functions and exposes the navigator's variable store as XPath variables. Create
 * compiles an expression and attaches an XXsltContext. Execute then puts the target navigator into
 * that context and evaluates, and the static Eval helpers wrap both steps, tracing failures
 * instead of throwing. During evaluation the context resolves a fixed set of names, such as when
 * and format, to nested function classes; names with a service prefix become service calls, and
 * any other name becomes a delegate stored in the variables. Every function and variable reaches
 * shared state through the context's m_Navi, so Execute must set it before evaluating.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.XPath;
using System.Xml.Xsl;

namespace Torderel.Irw.SystemComponents.Reports.Kernel
{
    /// <summary>
    /// XPathExpression evaluation
    /// </summary>
    public class XPathExpressionEx
    {
        /// <summary>
        /// evaluate expression ad navigator root
        /// </summary>
        /// <param name="navi"></param>
        /// <param name="expression">XPath-Expression</param>
        /// <returns></returns>
        public static object EvalExpression(XPathNavigatorEx navi, string expression)
        {
            // Evaluation errors are caught inside Execute and come back as a message string. A
            // null result therefore comes from creating the expression, for example a syntax error
            // or a null expression string.
            try
            {
                XPathExpressionEx ex = Create(expression);
                return ex.Execute(navi);
            }
            catch (Exception ex)
            {
                // The exception is traced rather than rethrown, so callers must check for null.
                Helper.TraceError(ReportsOPCodes.XMLAccess, ex);
            }

            return null;
        }

        /// <summary>
        /// evaluate expression as string, building out of nodes if necessary
        /// </summary>
        /// <param name="navi"></param>
        /// <param name="expression">XPath-Expression</param>
        /// <returns></returns>
        public static string EvalExpressionToString(XPathNavigatorEx navi, string expression)
        {
            try
            {
                // A node set is concatenated node by node; any other result is turned into text
                // with ToString.
                var xPathExpressionEx = Create(expression);
                var res = xPathExpressionEx.Execute(navi);

                // Example: a node set of a text node "a" followed by an element <b><i>y</i></b>
                // gives "a<i>y</i>". Elements contribute their InnerXml, which holds their content
                // but not their own tag.
                var iter = res as XPathNodeIterator;
                var str = "";
                if (iter != null)
                {
                    while (iter.MoveNext())
                    {
                        var navi2 = iter.Current;
                        if (navi2.NodeType == XPathNodeType.Text)
                        {
                            str += navi2.Value;
                        }
                        else
                        {
                            // build xml-fragment
                            str += navi2.InnerXml;
                        }
                    }
                }
                else
                {
                    // Numbers, booleans and strings fall through to ToString, so a double uses the
                    // current culture; 2.5 may come out as "2,5". An error message returned by
                    // Execute is passed on like any other string result.
                    str = res.ToString();
                }

                return str;

            }
            catch (Exception ex)
            {
                // Any exception, including one from Create, is traced and ends in a null return.
                Helper.TraceError(ReportsOPCodes.XMLAccess, ex);
            }

            return null;
        }

        /// <summary>
        /// Compiled expression; its context is reattached to m_XXsltContext before every Execute.
        /// </summary>
        private XPathExpression m_XPathExpression;
        /// <summary>
        /// Context owned by this instance and created without a navigator. Execute swaps its
        /// navigator on each call, so the functions and variables it resolves read from the
        /// navigator currently being evaluated.
        /// </summary>
        private XXsltContext m_XXsltContext;

        /// <summary>
        /// returns the used XPathExpression
        /// </summary>
        public XPathExpression XPathExpression { get { return m_XPathExpression; } }
        /// <summary>
        /// evaluate expression and return its result
        /// </summary>
        /// <param name="expression"></param>
        /// <returns></returns>
        public static XPathExpressionEx Create(string expression)
        {
            // The expression is trimmed before compiling. A null string throws here, and a syntax
            // error surfaces as the XPathException thrown by Compile.
            return Create(XPathExpression.Compile(expression.Trim()));
        }

        /// <summary>
        /// evaluate expression and return its result
        /// </summary>
        /// <param name="xpathexpression"></param>
        /// <returns></returns>
        public static XPathExpressionEx Create(XPathExpression xpathexpression)
        {
            // Each wrapper gets its own context. It starts with a null navigator, so at this point
            // NameTable yields a fresh table and LookupNamespace returns an empty string.
            var ret = new XPathExpressionEx();
            ret.m_XPathExpression = xpathexpression;
            ret.m_XXsltContext = new XXsltContext(null);
            // Setting the context here lets function and variable names resolve against
            // XXsltContext; without it, names such as format have no implementation to resolve to.
            ret.m_XPathExpression.SetContext(ret.m_XXsltContext);

            // An expression whose ReturnType reports Error is refused with a plain Exception whose
            // message is only the word expression, not the expression text.
            if (ret.m_XPathExpression.ReturnType == XPathResultType.Error)
            {
                throw new Exception("expression");
            }

            return ret;
        }

        /// <summary>
        /// execute in a special context
        /// </summary>
        /// <param name="navi"></param>
        /// <returns></returns>
        public object Execute(XPathNavigatorEx navi)
        {
            object res = null;
            try
            {
                // The context is reattached and its navigator replaced on every call, so one
                // instance can be executed against several navigators one after another. Because
                // m_Navi is plain shared state, two simultaneous Execute calls on one instance
                // would see each other's navigator.
                m_XPathExpression.SetContext(m_XXsltContext);
                m_XXsltContext.m_Navi = navi;

                // Evaluate yields a node set as XPathNodeIterator, or a double, bool or string,
                // depending on the expression.
                res = navi.Evaluate(m_XPathExpression);
            }
            catch (Exception ex)
            {
                // Failures are not rethrown. The full exception plus the expression text is
                // traced, and the message becomes the result, so a caller cannot tell an error
                // from a string result by its type.
                var errorMessage = ex.ToString();
                if (m_XPathExpression != null)
                {
                    errorMessage +=
                        $"{Environment.NewLine}   --bei Expression:{m_XPathExpression.Expression}";
                }

                Helper.TraceError(ReportsOPCodes.XMLAccess, errorMessage);
                res = ex.Message;
            }
            return res;
        }

        /// <summary>
        /// writes the internal query tree of the expression
        /// </summary>
        /// <param name="w"></param>
        internal void PrintQuery(XmlWriter w)
        {
            // Calls a non-public PrintQuery method of XPathExpression through reflection; if the
            // runtime's implementation has no such member, InvokeMember throws
            // MissingMethodException.
            typeof(XPathExpression).InvokeMember("PrintQuery",
                BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.InvokeMethod,
                null, m_XPathExpression, new object[] { w });
        }

        /// <summary>
        /// returns the internal query tree of the expression as text
        /// </summary>
        /// <returns></returns>
        internal string PrintQuery()
        {
            var sb = new StringBuilder();
            var settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.NewLineHandling = NewLineHandling.Entitize;
            settings.OmitXmlDeclaration = true;
            // Writes the query tree into an in-memory builder, with indentation, entitized line
            // breaks and no XML declaration.
            var writer = XmlWriter.Create(sb, settings);
            PrintQuery(writer);
            // Flushing is needed before reading the builder, since the writer may still hold
            // buffered output.
            writer.Flush();
            return sb.ToString();
        }

        #region private func

        /// <summary>
        /// function when
        /// evaluate expression
        /// </summary>
        private class XsltContextFunction_When : IXsltContextFunction
        {
            public XPathResultType[] ArgTypes
            {
                get { return null; }
            }

            public XPathResultType ReturnType
            {
                get { return XPathResultType.String; }
            }

            public int Minargs
            {
                get { return 2; }
            }

            public int Maxargs
            {
                get { return 0; }
            }

            /// <summary>
            /// Chooses one of the following arguments by the first: true picks args[1], false picks
            /// args[2], and a number n picks args[n + 1]. Example: when(false(), 'a', 'b') gives
            /// 'b', and when(2, 'a', 'b', 'c') gives 'c'. A selector past the last argument gives
            /// null.
            /// </summary>
            public object Invoke(XsltContext xsltContext, object[] args, XPathNavigator docContext)
            {
                if (args.Length < 2)
                {
                    throw new ArgumentException("expected min 2 args");
                }

                int index = 1;
                if (args[0] is bool)
                {
                    if (!(bool)args[0])
                    {
                        index++;
                    }
                }
                else if (args[0] is int)
                {
                    index = (int)args[0] + 1;
                }
                else
                {
                    // XPath numbers arrive as double and take this branch. Convert.ToInt32 rounds
                    // to the nearest integer with halves going to even, so 1.5 and 2.5 both select
                    // args[3]. Text such as '1' also converts.
                    try
                    {
                        // A value Convert cannot handle, such as a node set, is swallowed and
                        // leaves index at 1, so args[1] is chosen.
                        index = Convert.ToInt32(args[0]) + 1;
                    }
                    catch
                    {
                    }
                }

                if (index < args.Length)
                {
                    return args[index];
                }

                return null;
            }
        }

        /// <summary>
        /// function indexof
        /// evaluate expression
        /// </summary>
        private class XsltContextFunction_IndexOf : IXsltContextFunction
        {
            public XPathResultType[] ArgTypes
            {
                get { return null; }
            }

            public XPathResultType ReturnType
            {
                get { return XPathResultType.String; }
            }

            public int Minargs
            {
                get { return 2; }
            }

            public int Maxargs
            {
                get { return 0; }
            }

            /// <summary>
            /// Returns the zero-based position of the first argument among the remaining ones, or
            /// -1 when none matches. Example: indexof('b', 'a', 'b', 'c') gives 1.
            /// </summary>
            public object Invoke(XsltContext xsltContext, object[] args, XPathNavigator docContext)
            {
                if (args.Length < 2)
                {
                    throw new ArgumentException("expected min 2 args");
                }

                // A node set is reduced to the string value of its first node; the clone leaves
                // the caller's iterator position untouched. An empty node set stays an iterator
                // and so matches nothing.
                XPathNodeIterator iterator1 = args[0] as XPathNodeIterator;
                if (iterator1 != null)
                {
                    iterator1 = iterator1.Clone();
                    if (iterator1.MoveNext())
                    {
                        args[0] = iterator1.Current.Value;
                    }
                }

                // A string array as second argument, as a variable may supply, is searched instead
                // of the remaining arguments, and the position is counted inside that array.
                if (args[1] is string[])
                {
                    var strings = (string[])args[1];
                    for (int i = 0; i < strings.Length; i++)
                    {
                        if (args[0].Equals(strings[i]))
                        {
                            return i;
                        }
                    }
                }
                else
                {
                    for (int i = 1; i < args.Length; i++)
                    {
                        // Matching uses object.Equals, so the types must agree: the string '2'
                        // never equals the number 2, which XPath passes as a double.
                        if (args[0].Equals(args[i]))
                        {
                            return i - 1;
                        }
                    }
                }

                return -1;
            }

        }

        /// <summary>
        /// function Binding
        /// Variables can be bowled to Node-Changed events
        /// </summary>
        private class XsltContextFunction_Bind : IXsltContextFunction
        {
            /// <summary>
            /// Set on the first invocation; later invocations of this instance return the argument
            /// without subscribing again.
            /// </summary>
            private bool m_BindingAdded = false;

            public XPathResultType[] ArgTypes
            {
                get { return new[] { XPathResultType.String, XPathResultType.String }; }
            }

            public XPathResultType ReturnType
            {
                get { return XPathResultType.String; }
            }

            public int Minargs
            {
                get { return 1; }
            }

            public int Maxargs
            {
                get { return 1; }
            }

            /// <summary>
            /// Subscribes the navigator the expression runs on to change notifications from a
            /// source node. It always returns the first argument unchanged, so bind(x) can wrap a
            /// value without altering it.
            /// </summary>
            public object Invoke(XsltContext xsltContext, object[] args, XPathNavigator docContext)
            {
                if (args.Length < 1 && args.Length > 2)
                {
                    throw new ArgumentException("expected 1 argument");
                }

                if (!m_BindingAdded)
                {
                    m_BindingAdded = true;

                    // Two-argument form: the first node of the second argument is the source. Its
                    // navigator must be an XPathNavigatorEx, otherwise the cast throws.
                    if (args.Length == 2)
                    {
                        var iterator = args[1] as XPathNodeIterator;
                        if (iterator == null)
                        {
                            throw new ArgumentException("2. argument has to be an XPathNodeIterator");
                        }

                        iterator = iterator.Clone();
                        if (iterator.MoveNext() && iterator.Current != null)
                        {
                            // The context's m_Navi at this moment is the navigator passed to
                            // Execute, so that navigator becomes the one notified.
                            AddBindings((XPathNavigatorEx)iterator.Current, ((XXsltContext)(object)(xsltContext)).m_Navi);
                        }
                    }
                    else
                    {
                        // One-argument form: the argument must be a node set with exactly one
                        // node. Other counts are only traced, and a node whose navigator is not an
                        // XPathNavigatorEx is ignored.
                        var iterator = args[0] as XPathNodeIterator;
                        if (iterator != null)
                        {
                            if (iterator.Count == 1)
                            {
                                iterator = iterator.Clone();
                                if (iterator.MoveNext())
                                {
                                    XPathNavigatorEx navi = null;
                                    navi = iterator.Current as XPathNavigatorEx;
                                    if (navi != null)
                                    {
                                        AddBindings(navi, ((XXsltContext)(object)(xsltContext)).m_Navi);
                                    }
                                }
                            }
                            else
                            {
                                Helper.TraceError(ReportsOPCodes.XMLAccess, $"Bind hasn't one child, count={iterator.Count}");
                            }
                        }
                    }
                }

                return args[0];
            }

            private void AddBindings(XPathNavigatorEx navi, XPathNavigatorEx changingnavi)
            {
                // On a change in navi, the handler looks up changingnavi's node and, if it
                // implements IXmlTextExtender, raises that node's change event. The lambda
                // captures changingnavi, which stays reachable as long as navi's event holds the
                // handler.
                navi.NodeChanged += new XmlNodeChangedEventHandler((sender, e) =>
                {
                    var textExtender = changingnavi.GetNode() as IXmlTextExtender;
                    if (textExtender != null)
                    {
                        textExtender.FireNodeChanged();

                    }
                });
            }
        }

        /// <summary>
        /// function format
        /// Numeric, date, string values can be formatted
        /// </summary>
        private class XsltContextFunction_Format : IXsltContextFunction
        {
            public XPathResultType[] ArgTypes
            {
                get { return null; }
            }

            public XPathResultType ReturnType
            {
                get { return XPathResultType.String; }
            }

            public int Minargs
            {
                get { return 2; }
            }

            public int Maxargs
            {
                get { return 0; }
            }

            #region Methoden zur Anpassung Formats

            /// <summary>
            /// modifies the string if a very important string has been found
            /// </summary>
            /// <param name="format">complete formatstring</param>
            /// <param name="i">character position in format</param>
            /// <param name="m">which value should be inserted</param>
            /// <param name="lastw">true if this has W (otherwise 4.Quartal=4Q)</param>
            private void Modify(ref string format, ref int i, int m, bool lastw)
            {
                //wird d, m, y entfernt
                if (lastw) //wird das W abgeschnitten
                {
                    // When the letter follows a W or S marker, both characters are removed and i
                    // steps back onto the marker's position. Example: "yyyy WQ" with i at Q (6)
                    // becomes "yyyy " with i = 5.
                    format = format.Remove(i - 1, 2);
                    i = i - 1; //Filtert */d/m/y raus
                }
                else
                {
                    // Otherwise only the letter at i is removed.
                    format = format.Remove(i, 1);
                }

                //einsetzen von \6 \4 \7 \1
                string ms = m.ToString();
                // Each digit is escaped with a backslash so DateTime.ToString prints it literally
                // instead of reading it as a format specifier; 42 becomes \4\2.
                string ms2 = "";
                for (int j = 0; j < ms.Length; j++)
                {
                    ms2 += '\\';
                    ms2 += ms[j];
                }

                format = format.Insert(i, ms2);
                // i ends on the last inserted character, so the caller's loop increment moves past
                // the insertion. Continuing the example, inserting "\3" at 5 gives "yyyy \3" and i
                // = 6.
                i = i + ms2.Length - 1;
            }

            #endregion

            /// <summary>
            /// Converts the first argument to the type named by the second and formats it with the
            /// third. Dates accept extra letters on top of .NET custom date formats, integers react
            /// only to the formats § and $, and other IFormattable values use ToString(format).
            /// Conversion or format errors are traced, and the value reached so far is returned.
            /// </summary>
            public object Invoke(XsltContext xsltContext, object[] args, XPathNavigator docContext)
            {
                if (args.Length < 3)
                {
                    throw new ArgumentException("expected min 3 args");
                }

                // The type name goes through Type.GetType, so a type outside the core library and
                // this assembly needs an assembly-qualified name; "System.DateTime" works as is.
                Type type = Type.GetType(args[1].ToString());
                if (type == null)
                {
                    throw new ArgumentException("expected type string");
                }

                XPathNodeIterator iterator1 = args[0] as XPathNodeIterator;
                object val = args[0];
                try
                {
                    // A node set supplies its first node, read with ValueAs into the requested
                    // type. An empty node set leaves val as the iterator itself, which matches
                    // none of the type branches below and is returned unchanged.
                    if (iterator1 != null)
                    {
                        iterator1 = iterator1.Clone();
                        if (iterator1.MoveNext())
                        {
                            val = iterator1.Current.ValueAs(type);
                        }
                    }
                    else
                    {
                        val = XmlDocumentEx.ConvertFromString(
                            args[0].ToString(), type);
                    }


                    if (val != null)
                    {
                        // An empty format throws inside the try, so it is traced and the converted
                        // but unformatted value is returned.
                        string format = args[2].ToString();
                        if (string.IsNullOrEmpty(format))
                        {
                            throw new ArgumentException("expected format string");
                        }

                        //wenn datum
                        if (val is DateTime)
                        {
                            DateTime dat = (DateTime)val;

                            // The custom letters are scanned only when Q, 4, W or L occurs;
                            // otherwise the format goes straight to DateTime.ToString.
                            if (format.IndexOfAny(new[] { 'Q', '4', 'W', 'L' }) >= 0)
                            {
                                // WJBegin, if set in the variables, must hold a DateTime,
                                // otherwise the cast throws and the error is traced. Its month is
                                // where the shifted year used by the W forms starts.
                                object obj = ((XXsltContext)(object)(xsltContext)).Variablen["WJBegin"];

                                // month is zero-based (January = 0). MonToday becomes the month
                                // counted from WJBegin's month: with WJBegin in April, August
                                // gives 8 - 4 + 1 = 5, and February gives 2 - 4 + 1 = -1, which
                                // wraps to 11. Without WJBegin it stays the calendar month.
                                int month = dat.Month - 1;
                                int MonToday = dat.Month;

                                DateTime begin = new DateTime();
                                if (obj != null)
                                {
                                    begin = (DateTime)obj;
                                    // The month that starts the next cycle is counted as 13
                                    // instead of 1, for example April of the year after an April
                                    // WJBegin.
                                    if (dat.Month == begin.Month && dat.Year == begin.Year + 1)
                                    {
                                        MonToday = 13;
                                    }
                                    else
                                    {
                                        MonToday -= begin.Month;
                                        MonToday++;

                                        if (MonToday <= 0)
                                        {
                                            MonToday += 12;
                                        }
                                    }
                                }

                                // lastw records that the previous character was W, and lastw_A
                                // that it was S. W changes how the next Q, 4 or M is computed, and
                                // S changes the next Q.
                                bool lastw = false;
                                bool lastw_A = false;

                                if (format != null)
                                {
                                    for (int i = 0; i < format.Length; i++)
                                    {
                                        switch (format[i])
                                        {
                                            //if M is known
                                            case '4': //Char  X=Quartals-Span 
                                                // 4 prints a two-digit code from 41 to 44 for the
                                                // quarter. May gives 4 / 3 + 41 = 42; after W the
                                                // shifted month is used, so shifted month 5 gives (5
                                                // - 1) / 3 + 41 = 42.
                                                Modify(ref format, ref i, (lastw ? MonToday - 1 : month) / 3 + 41, lastw);
                                                lastw = false;
                                                break;

                                            case 'L':
                                                // L turns into d and the date moves to the last day
                                                // of its month, so the day printed is the month's
                                                // length; 10 Feb 2024 prints 29.
                                                format = format.Remove(i, 1);
                                                format = format.Insert(i, "d");
                                                dat = dat.AddDays((DateTime.DaysInMonth(dat.Year, dat.Month) - dat.Day));
                                                break;
                                            //in welchem Monat und welche Zahl heißt der Monat
                                            case 'M':
                                                // M is replaced only directly after W, where WM
                                                // prints the shifted month number; a plain M stays a
                                                // normal month specifier.
                                                if (lastw)
                                                {
                                                    Modify(ref format, ref i, (lastw ? MonToday : month),
                                                        lastw);
                                                }
                                                lastw = false;
                                                break;

                                            //wenn W before Quartal Steht
                                            case 'W':
                                                lastw = true;
                                                break;

                                            //wenn Q: 1,2,3,4, 'S' -> 21+3*m, 'M' 1-12, 'W' interne numberierung
                                            case 'Q':
                                                if (lastw_A)
                                                {
                                                    // After S, Q prints the calendar month at which the
                                                    // date's quarter starts, counted from WJBegin. x_Q
                                                    // is the number of whole quarters before the date's
                                                    // month times three: May gives (5 - 1) / 3 * 3 = 3.
                                                    // With WJBegin in April the output is 7. Without
                                                    // WJBegin, begin is January and May prints 4.
                                                    int x_Q = ((int)(Math.Floor((double)(dat.Month - 0.1f)) / 3)) * 3;

                                                    DateTime Q_ = new DateTime(begin.Year, begin.Month, begin.Day);
                                                    Q_ = begin.AddMonths(x_Q);

                                                    Modify(ref format, ref i, Q_.Month, true);
                                                    lastw_A = false;
                                                }
                                                else
                                                {
                                                    // Q prints the quarter 1 to 4; after W it is the
                                                    // fiscal quarter. Example: fiscal month 7 gives (7 -
                                                    // 1) / 3 + 1 = 3.
                                                    Modify(ref format, ref i, (lastw ? MonToday - 1 : month) / 3 + 1, lastw);
                                                    lastw = false;
                                                }
                                                break;
                                            case 'S':
                                                // S only arms the next Q and is removed together
                                                // with it; an S not followed by Q stays in the
                                                // format string. S does not reset lastw.
                                                lastw_A = true;
                                                break;
                                            default:
                                                // Any other character ends a pending W, so W must
                                                // stand directly before its letter.
                                                lastw = false;
                                                break;
                                        }
                                    }
                                }
                            }

                            // The escaped digits inserted by Modify come out literally here; the
                            // remaining letters act as ordinary custom date specifiers.
                            val = dat.ToString(format);
                        }
                        //wenn zahl
                        else if (val is int)
                        {
                            // For an integer, § and $ look up vorhandeneBereiche, a list of
                            // strings of the form "first;second". The first entry containing the
                            // number's text supplies its first part for § and its second part for
                            // $. This is a substring test, so 1 also matches an entry containing
                            // 12. Any other format leaves the integer unchanged.
                            if (args[2].ToString() == "§")
                            {
                                List<String> liste = (List<String>)((XXsltContext)(object)(xsltContext)).Variablen["vorhandeneBereiche"];
                                foreach (String a in liste)
                                {
                                    if (a.Contains(val.ToString()))
                                    {
                                        string[] split = a.Split(';');
                                        val = split[0];
                                        break;
                                    }
                                }

                                // Under §, -1 with no matching entry is shown as the fixed text
                                // "Aktiver Bereich".
                                if (val.ToString() == "-1") { val = "Aktiver Bereich"; }
                            }

                            if (args[2].ToString() == "$")
                            {
                                List<String> liste = (List<String>)((XXsltContext)(object)(xsltContext)).Variablen["vorhandeneBereiche"];
                                foreach (String a in liste)
                                {
                                    if (a.Contains(val.ToString()))
                                    {
                                        string[] split = a.Split(';');
                                        val = split[1];
                                        break;
                                    }
                                }
                            }
                        }
                        else if (val is IFormattable)
                        {
                            // Other formattable values, such as double or decimal, use the format
                            // with the current culture because the provider is null.
                            val = ((IFormattable)val).ToString(format, null);
                        }
                    }
                    else
                    {
                        // A null conversion result gives an empty string.
                        val = "";
                    }
                }
                catch (Exception ex)
                {
                    Helper.TraceError(ReportsOPCodes.XMLAccess, ex);
                }

                return val;
            }
        }

        /// <summary>
        /// function convert
        /// various variables can be converted with the datatypeservice
        /// </summary>
        private class XsltContextFunction_DE_Convert : IXsltContextFunction
        {
            public XPathResultType[] ArgTypes
            {
                get { return null; }
            }

            public XPathResultType ReturnType
            {
                get { return XPathResultType.String; }
            }

            public int Minargs
            {
                get { return 2; }
            }

            public int Maxargs
            {
                get { return 0; }
            }

            /// <summary>
            /// Converts a value to display text through a StandardTypeConverter, guided by the
            /// data-element id in the second argument. That id must parse as an integer, or the
            /// call throws before any conversion.
            /// </summary>
            public object Invoke(XsltContext xsltContext, object[] args, XPathNavigator docContext)
            {
                if (args.Length < 2)
                {
                    throw new ArgumentException("expected min 2 args");
                }

                var iterator1 = args[0] as XPathNodeIterator;
                var val = args[0];

                var DE_ID = args[1].ToString();
                int DEID;
                if (!Int32.TryParse(DE_ID, out DEID))
                {
                    throw new ArgumentException("no DEID");
                }

                try
                {
                    // The value is the string value of the first node, or the argument's text. An
                    // empty node set leaves the iterator itself as the value.
                    if (iterator1 != null)
                    {
                        iterator1 = iterator1.Clone();
                        if (iterator1.MoveNext())
                        {
                            val = iterator1.Current.Value;
                        }
                    }
                    else
                    {
                        val = args[0].ToString();
                    }

                    if (val != null)
                    {
                        //Rekonstruieren des Datevpfad durch ein Attribute Objekt
                        var Descriptor = new EditPropertyDescriptor("V" + val, new Attribute[] { new Torderel.Framework.Dataelements.DataelementAttribute(DEID, "Torderel.Irw.ProjectInventory") });

                        var context = new EditTypeDescriptorContext(Descriptor,
                            this);

                        // Variablen["Context"] must hold an IContext; otherwise the cast throws,
                        // the error is traced and the unconverted value is returned.
                        var converter = new Torderel.Irw.Kernel.StandardTypeConverter((Torderel.Irw.Kernel.IContext)((XXsltContext)(object)(xsltContext)).Variablen["Context"]);
                        //genutzt wird hier der Datetyp um von Bool, Nummeric...., nach String zu convertieren
                        return converter.ConvertToString(context, CultureInfo.CurrentCulture, val);
                    }
                }
                catch (Exception ex)
                {
                    Helper.TraceError(ReportsOPCodes.XMLAccess, ex);
                }

                // Reached after an error; returns the value as read, not converted.
                return val;
            }

            #region Attribute Objekt nachbauen

            //dem propertyDescriptor sagen wir als als namen Vwww, der name wird vom TypeDescriptorContext verlangt  

            /// <summary>
            /// Descriptor for conversion functions
            /// </summary>
            private sealed class EditTypeDescriptorContext : ITypeDescriptorContext
            {
                /// <summary>
                /// Only the property descriptor carries information. Instance always reports null
                /// whatever was passed, Container is null unless the instance is a sited
                /// IComponent, and GetService offers no services.
                /// </summary>
                private readonly PropertyDescriptor m_prop;
                private readonly object m_instance;

                public IContainer Container
                {
                    get
                    {
                        var component = m_instance as IComponent;
                        if (component != null && component.Site != null)
                            return component.Site.Container;

                        return null;
                    }
                }

                public object Instance
                {
                    get { return null; }
                }

                public PropertyDescriptor PropertyDescriptor
                {
                    get { return m_prop; }
                }

                internal EditTypeDescriptorContext(PropertyDescriptor prop, object instance)
                {
                    m_prop = prop;
                    m_instance = instance;
                }

                public void OnComponentChanged()
                {

                }

                public bool OnComponentChanging()
                {
                    return false;
                }

                public object GetService(Type serviceType)
                {
                    return null;
                }
            }

            /// <summary>
            /// Descriptor for conversion functions
            /// </summary>
            private class EditPropertyDescriptor : PropertyDescriptor
            {
                /// <summary>
                /// A string-typed placeholder property whose value is fixed and whose setters do
                /// nothing; it only carries the name and attributes to the converter.
                /// </summary>
                public EditPropertyDescriptor(string name, Attribute[] attrs)
                    : base(name, attrs)
                {
                }

                public override Type ComponentType
                {
                    get { return typeof(string); }
                }

                public override bool CanResetValue(object component)
                {
                    return true;
                }

                public override Type PropertyType
                {
                    get { return typeof(string); }
                }

                public override object GetValue(object component)
                {
                    return 0; // nur für die convert-Routine (conv(...))
                }

                public override void ResetValue(object component)
                {
                }

                public override void SetValue(object component, object value)
                {
                }

                public override bool ShouldSerializeValue(object component)
                {
                    return false;
                }

                public override bool IsReadOnly
                {
                    get { return false; }
                }
            }
            #endregion

        }

        /// <summary>
        /// function call
        /// call methods as function
        /// </summary>
        private class XsltContextFunction_Call : IXsltContextFunction
        {
            private string m_Name;

            #region IXsltContextFunction Members
            public XsltContextFunction_Call(string name)
            {
                m_Name = name;
            }

            public XPathResultType[] ArgTypes
            {
                get { return null; }
            }

            public XPathResultType ReturnType
            {
                get { return XPathResultType.String; }
            }

            public int Minargs
            {
                get { return 2; }
            }

            public int Maxargs
            {
                get { return 0; }
            }

            /// <summary>
            /// Runs a method named by the full function name through InvokeServices, after
            /// rewriting the arguments. The strings icontext, ivariable and this, in any case,
            /// become the context object, the variable store and the current node. Text and
            /// attribute nodes become their string values.
            /// </summary>
            public object Invoke(XsltContext xsltContext, object[] args, XPathNavigator docContext)
            {
                try
                {
                    for (int i = 0; i < args.Length; i++)
                    {
                        if (args[i] is string)
                        {
                            switch (((string)args[i]).ToLower())
                            {
                                case "icontext":
                                    args[i] = ((XXsltContext)(object)(xsltContext)).Variablen["Context"];
                                    continue;
                                case "ivariable":
                                    args[i] = ((XXsltContext)(object)(xsltContext)).Variablen;
                                    continue;
                                case "this":
                                    args[i] = docContext;
                                    continue;
                            }
                        }
                        var iterator = args[i] as XPathNodeIterator;
                        var navi = args[i] as XPathNavigator;
                        // A node set with exactly one node is examined through that node, but it
                        // is replaced only when the node is text or an attribute; element nodes
                        // stay as the original iterator or navigator.
                        if (iterator != null && iterator.Count == 1)
                        {
                            iterator = iterator.Clone();
                            if (iterator.MoveNext())
                                navi = iterator.Current;
                        }
                        if (navi != null)
                        {
                            if (navi.NodeType == XPathNodeType.Text ||
                                navi.NodeType == XPathNodeType.Attribute)
                            {
                                args[i] = navi.Value;
                            }
                        }
                    }

                    // Without a Workitem variable, the services are created with null instead of a
                    // service collection.
                    var wi = ((XXsltContext)(object)(xsltContext)).Variablen["Workitem"] as Torderel.Framework.WorkItemModel.WorkItem;
                    InvokeServices tool;
                    if (wi == null)
                        tool = new InvokeServices(null);
                    else
                        tool = new InvokeServices(wi.Services);

                    var val = tool.ExecuteMethod(m_Name, args);
                    // Navigators, node sets and strings go back to XPath unchanged.
                    if (val is XPathNavigator || val is XPathNodeIterator || val is string)
                        return val;
                    // A DataObjectList is serialized to XML and loaded into a fragment of the
                    // current document. Its top-level elements are returned as a node set, so the
                    // expression can keep navigating them.
                    if (val is Torderel.Framework.Data.DataObjects.DataObjectList)
                    {
                        // xpath navigator zurückgeben
                        var list = val as Torderel.Framework.Data.DataObjects.DataObjectList;
                        var frag = ((XXsltContext)(xsltContext)).m_Navi.DocEx.CreateDocumentFragment();
                        frag.InnerXml = list.SaveToXmlString();
                        var navi = frag.CreateNavigator();
                        navi.MoveToRoot();
                        return navi.SelectChildren(XPathNodeType.Element);
                    }

                    return val;
                }
                catch (Exception ex)
                {
                    // Errors become the function's result as the full exception text, so they show
                    // up in the output rather than stopping evaluation.
                    Helper.TraceError(ReportsOPCodes.XMLAccess, ex);
                    return ex.ToString();
                }
            }

            #endregion
        }

        /// <summary>
        /// function method
        /// call delegate method as function
        /// </summary>
        private class XsltContextFunction_Method : IXsltContextFunction
        {
            private string m_DelegateName;

            #region IXsltContextFunction Members
            public XsltContextFunction_Method(string name)
            {
                m_DelegateName = name;
            }

            public XPathResultType[] ArgTypes
            {
                get { return null; }
            }

            public XPathResultType ReturnType
            {
                get { return XPathResultType.String; }
            }

            public int Minargs
            {
                get { return 2; }
            }

            public int Maxargs
            {
                get { return 0; }
            }

            /// <summary>
            /// Calls a delegate stored in the variables under the function name and fills its
            /// parameters by type name. IContext, IVariablen and XPathNavigator parameters are
            /// supplied from the context and consume no XPath argument; every other parameter takes
            /// the next argument in order.
            /// </summary>
            public object Invoke(XsltContext xsltContext, object[] args, XPathNavigator docContext)
            {
                try
                {
                    Delegate action = ((XXsltContext)(object)(xsltContext)).Variablen[m_DelegateName] as Delegate;
                    if (action == null)
                    {
                        throw new XmlException(m_DelegateName + "function not defined");
                    }

                    ParameterInfo[] pars = action.Method.GetParameters();
                    object[] parobj = new object[pars.Length];

                    int args_counter = 0;
                    for (int i = 0; i < parobj.Length; i++)
                    {
                        ParameterInfo pi = pars[i];
                        // Matching uses only the simple type name, so any type called IContext or
                        // IVariablen, in any namespace, is filled the same way.
                        switch (pi.ParameterType.Name)
                        {
                            case "IContext":
                                parobj[i] = ((XXsltContext)(object)(xsltContext)).Variablen["Context"];
                                break;
                            case "IVariablen":
                                parobj[i] = ((XXsltContext)(object)(xsltContext)).Variablen;
                                break;
                            case "XPathNavigator":
                                parobj[i] = docContext;
                                break;
                            case "XPathNodeIterator":
                                // Node-set parameters receive the argument as is, without
                                // conversion.
                                parobj[i] = args[args_counter++];
                                break;
                            default:
                                if (args_counter < args.Length)
                                {
                                    // Other parameters get the argument passed through
                                    // EvalEvaluateResult and Convert.ChangeType; missing trailing
                                    // arguments become null. Example: for a delegate (IContext c,
                                    // string s, int n) called as f('x', 3), c is the context
                                    // object, while s and n come from 'x' and 3.
                                    parobj[i] = Convert.ChangeType(
                                        XmlDocumentEx.EvalEvaluateResult("", args[args_counter++]),
                                        pi.ParameterType);
                                }
                                else
                                {
                                    parobj[i] = null;
                                }

                                break;
                        }
                    }

                    // DynamicInvoke wraps an exception thrown by the delegate in
                    // TargetInvocationException, which the handler below turns into result text.
                    return action.DynamicInvoke(parobj);
                }
                catch (Exception ex)
                {
                    Helper.TraceError(ReportsOPCodes.XMLAccess, ex);
                    return ex.ToString();
                }
            }
            #endregion
        }

        /// <summary>
        /// function bool
        /// converts a string to boolean 
        /// </summary>
        private class XsltContextFunction_Bool : IXsltContextFunction
        {
            public XPathResultType[] ArgTypes
            {
                get { return new[] { XPathResultType.String, XPathResultType.Boolean, XPathResultType.Number }; }
            }

            public XPathResultType ReturnType
            {
                get { return XPathResultType.Boolean; }
            }

            public int Minargs
            {
                get { return 1; }
            }

            public int Maxargs
            {
                get { return 1; }
            }

            /// <summary>
            /// Tests run in order: a bool is used as is, an int is true when non-zero, a node set
            /// is read from its current or first node, and anything else is parsed from its text.
            /// Text that bool.TryParse rejects, such as "1" or "yes", gives false.
            /// </summary>
            public object Invoke(XsltContext xsltContext, object[] args, XPathNavigator docContext)
            {
                if (args.Length != 1)
                {
                    throw new ArgumentException("expected 1 args");
                }

                bool? rb = null;
                if (args[0] is bool)
                {
                    rb = (bool)args[0];
                }

                if (args[0] is int)
                {
                    rb = (int)args[0] != 0;
                }

                if (!rb.HasValue)
                {
                    XPathNodeIterator nodes = args[0] as XPathNodeIterator;
                    if (nodes != null)
                    {
                        // An iterator already positioned on a node is read at that node with
                        // bool.Parse. That throws on text other than true or false, and the
                        // exception is not caught here.
                        if (nodes.CurrentPosition > 0)
                        {
                            rb = bool.Parse(nodes.Current.Value);
                        }
                        else
                        {
                            // An unstarted iterator is cloned so the caller's position stays put.
                            // An empty set or non-boolean text leaves rb unset and falls through
                            // to the text parse below.
                            try
                            {
                                nodes = nodes.Clone();
                                bool r;
                                if (nodes.MoveNext() && nodes.Current.Value != null &&
                                    bool.TryParse(nodes.Current.Value, out r))
                                {
                                    rb = r;
                                }
                            }
                            catch (Exception ex)
                            {
                                Helper.TraceError(ReportsOPCodes.XMLAccess, ex);
                            }
                        }
                    }
                }

                if (!rb.HasValue)
                {
                    bool value = false;
                    bool.TryParse(args[0].ToString(), out value);
                    rb = value;
                }

                return rb.Value;
            }
        }

        /// <summary>
        /// function upper and lower case
        /// converts text to upper or lower case
        /// </summary>
        private class XsltContextFunction_ToUpperLower : IXsltContextFunction
        {
            private bool m_ToUpper;

            public XsltContextFunction_ToUpperLower(bool touper)
            {
                m_ToUpper = touper;
            }

            public XPathResultType[] ArgTypes
            {
                get { return new[] { XPathResultType.String }; }
            }

            public XPathResultType ReturnType
            {
                get { return XPathResultType.String; }
            }

            public int Minargs
            {
                get { return 1; }
            }

            public int Maxargs
            {
                get { return 1; }
            }

            /// <summary>
            /// Uses the current node's value if the iterator is already positioned, otherwise the
            /// first node's value, otherwise the argument's text; an empty node set gives an empty
            /// string. Case conversion follows the current culture.
            /// </summary>
            public object Invoke(XsltContext xsltContext, object[] args, XPathNavigator docContext)
            {
                if (args.Length != 1)
                {
                    throw new ArgumentException("expected 1 args");
                }

                string s = "";
                XPathNodeIterator nodes = args[0] as XPathNodeIterator;
                if (nodes != null)
                {
                    if (nodes.CurrentPosition > 0)
                    {
                        s = nodes.Current.Value.ToString();
                    }
                    else
                    {
                        nodes = nodes.Clone();
                        if (nodes.MoveNext() && nodes.Current.Value != null)
                        {
                            s = nodes.Current.Value.ToString();
                        }
                    }
                }
                else
                {
                    s = args[0].ToString();
                }

                if (m_ToUpper)
                {
                    return s.ToUpper();
                }

                return s.ToLower();
            }
        }

        /// <summary>
        /// function toxml
        /// used for x-ref and binding
        /// </summary>
        private class XsltContextFunction_ToXML : IXsltContextFunction
        {
            #region IXsltContextFunction Members

            public XPathResultType[] ArgTypes
            {
                get { return new[] { XPathResultType.Any }; }
            }

            public XPathResultType ReturnType
            {
                get { return XPathResultType.String; }
            }

            public int Minargs
            {
                get { return 1; }
            }

            public int Maxargs
            {
                get { return 1; }
            }

            public object Invoke(XsltContext xsltContext, object[] args, XPathNavigator docContext)
            {
                if (args.Length != 1)
                {
                    throw new ArgumentException("expected 1 args");
                }

                // The argument is returned unchanged, so a node set stays a node set.
                return args[0];
            }
            #endregion
        }

        /// <summary>
        /// klein variable
        /// </summary>
        private class XsltContextVariable : IXsltContextVariable
        {
            private string m_Name;

            public XsltContextVariable(string name)
            {
                m_Name = name;
            }

            public bool IsLocal
            {
                get { return false; }
            }

            public XPathResultType VariableType
            {
                get { return XPathResultType.Any; }
            }

            public bool IsParam
            {
                get { return false; }
            }

            /// <summary>
            /// Reads the value by name from the current navigator's variable store on each
            /// evaluation. DateTime values are turned into strings by Convert2String, everything
            /// else goes back as stored, and with no store the result is null.
            /// </summary>
            public object Evaluate(XsltContext xsltContext)
            {
                var xsltContext2 = (XXsltContext)(object)(xsltContext);

                var vars = xsltContext2.Variablen;
                if (vars != null)
                {
                    var val = xsltContext2.Variablen.Get(m_Name);
                    if (val is DateTime)
                    {
                        return XmlDocumentEx.Convert2String(val);
                    }
                    return val;
                }
                return null;
            }
        }
        #endregion

        public class XXsltContext : XsltContext
        {
            #region private
            /// <summary>
            /// Set by Execute before each evaluation; null until then.
            /// </summary>
            internal XPathNavigatorEx m_Navi;

            #endregion

            public XXsltContext(XPathNavigatorEx navi)
                : base()
            {
                m_Navi = navi;
            }

            /// <summary>
            /// Null whenever no navigator is set; the functions cast their context to this type to
            /// reach the store.
            /// </summary>
            internal Torderel.Irw.SystemComponents.Reports.Interface.IVariablen Variablen
            {
                get
                {
                    if (m_Navi == null)
                    {
                        return null;
                    }
                    return m_Navi.Variablen;
                }
            }

            public override XmlNameTable NameTable
            {
                get
                {
                    if (m_Navi != null)
                    {
                        // The document's name table is used while a navigator is set; before that,
                        // each call returns a new, empty table.
                        return m_Navi.DocEx.NameTable;
                    }
                    else
                    {
                        return new NameTable();
                    }
                }
            }

            public override string LookupNamespace(string prefix)
            {
                // Without a navigator, every prefix maps to the empty namespace.
                if (m_Navi == null)
                    return String.Empty;

                string strPrefix = m_Navi.LookupNamespace(prefix);
                return strPrefix;
            }

            public override IDictionary<string, string> GetNamespacesInScope(XmlNamespaceScope scope)
            {
                // Unlike LookupNamespace, this member and the namespace members below expect a
                // navigator to be set.
                var namespaces = m_Navi.GetNamespacesInScope(scope);
                return namespaces;
            }

            public override string DefaultNamespace
            {
                get
                {
                    return "";
                }
            }

            public override bool HasNamespace(string prefix)
            {
                string sNS = m_Navi.LookupPrefix(prefix);
                return sNS != null;
            }

            public override IEnumerator GetEnumerator()
            {
                return m_Navi.GetNamespacesInScope(System.Xml.XmlNamespaceScope.All).GetEnumerator();
            }

            /// <summary>
            /// Names are matched case-insensitively; names starting with "Torderel." call services,
            /// and every other unknown name is treated as a delegate in the variable store.
            /// </summary>
            public override IXsltContextFunction ResolveFunction(string prefix, string name, XPathResultType[] ArgTypes)
            {
                // Each resolution returns a new function object, so state such as the Bind flag
                // belongs to one resolved call. The prefix argument is not consulted.
                if (String.Compare(name, "when", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return new XsltContextFunction_When();
                }
                else if (String.Compare(name, "indexof", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return new XsltContextFunction_IndexOf();
                }
                else if (String.Compare(name, "format", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return new XsltContextFunction_Format();
                }
                else if (String.Compare(name, "deconvert", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return new XsltContextFunction_DE_Convert();
                }
                else if (String.Compare(name, "bind", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return new XsltContextFunction_Bind();
                }
                else if (String.Compare(name, "bool", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return new XsltContextFunction_Bool();
                }
                else if (String.Compare(name, "upper", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return new XsltContextFunction_ToUpperLower(true);
                }
                else if (String.Compare(name, "lower", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return new XsltContextFunction_ToUpperLower(false);
                }
                else if (String.Compare(name, "toxml", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return new XsltContextFunction_ToXML();
                }
                else if (name.StartsWith("Torderel."))
                {
                    return new XsltContextFunction_Call(name);
                }
                else
                {
                    return new XsltContextFunction_Method(name);
                }
            }

            public override IXsltContextVariable ResolveVariable(string prefix, string name)
            {
                // Any variable name is accepted; whether it exists is checked only when the value
                // is read.
                return new XsltContextVariable(name);
            }

            public override bool PreserveWhitespace(XPathNavigator node)
            {
                return false;
            }

            public override bool Whitespace
            {
                get
                {
                    return false;
                }
            }

            public override int CompareDocument(string baseUri, string nextbaseUri)
            {
                // Every pair of documents compares as equal in document order.
                return 0;
            }

            public override string LookupPrefix(string uri)
            {
                return base.LookupPrefix(uri);
            }
        }
    }
}
