/*
 * Checks the framework's basic helpers; most checks read what they write to System.Diagnostics
 * trace. Capture attaches a LineListener to Trace.Listeners only while an action runs. The
 * listener keeps only lines that contain a fresh GUID marker, so trace from other code or other
 * tests is ignored. Indent measures scope nesting in a captured line by skipping its time and
 * thread prefix. The other tests drive Guard, the hierarchical collection, the type catalog, the
 * token replacer and the INI reader directly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using Torderel.Framework.Collections;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.Interop.WinApi.WindowsMgt;
using Torderel.Framework.Utility;
using Torderel.Irw.SystemComponents.AppFrame.Diagnostics;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// The framework's basics: tracing (scopes nest and close, the tracer writes through
    /// System.Diagnostics), Guard, the hierarchical collection (find, change events), the type catalog,
    /// token replacement and the managed INI reader.
    /// </summary>
    public class FrameworkBasicsTests
    {
        /// <summary>
        /// One code shared by every scope and trace call in these tests.
        /// </summary>
        private static readonly OPCode Code = new OPCode(OPDomain.Irw, 99, 99, 99, 1, OPCodeTags.None);

        /// <summary>
        /// Collects the trace lines that contain a marker, while the action runs.
        /// </summary>
        private static List<string> Capture(string marker, Action action)
        {
            // Trace.Listeners is global, so the listener is removed in finally; a failing action
            // must not leave it attached.
            var listener = new LineListener(marker);
            Trace.Listeners.Add(listener);
            try
            {
                action();
            }
            finally
            {
                Trace.Listeners.Remove(listener);
            }

            return listener.Lines;
        }

        [Fact]
        public void TraceScopesNestAndAnOuterScopeClosesTheInnerOnesStillOpen()
        {
            // A new GUID per test marks its own lines among everything else written to trace.
            string m = Guid.NewGuid().ToString("N");
            List<string> lines = Capture(m, () =>
            {
                var outer = new TraceScope(Code, "outer " + m);
                var inner = new TraceScope(Code, ObjectId.New(), "inner " + m);
                // The value shows up in the inner scope's Leave line as 'values=42,0,0,0'.
                inner.SetIntVal0(42);
                // Done on the outer scope first writes the still-open inner scope's Leave, then
                // the outer's Done. The Dispose calls after it write nothing.
                outer.Done();
                outer.Dispose();
                inner.Dispose(); // already closed by the outer scope: no second line
                using (new TraceScope(Code, "after " + m))
                {
                }
            });

            // The six lines are: Enter outer, Enter inner, Leave inner, Done outer, then Enter and
            // Leave of the scope opened afterwards.
            Assert.Equal(6, lines.Count);
            Assert.Contains("Enter", lines[0]);
            Assert.Contains("outer", lines[0]);
            Assert.Contains("Enter", lines[1]);
            Assert.Contains("inner", lines[1]);
            Assert.True(Indent(lines[1]) > Indent(lines[0]), "the inner scope is nested");
            Assert.Contains("Leave", lines[2]);
            Assert.Contains("inner", lines[2]);
            Assert.Contains("values=42,0,0,0", lines[2]);
            Assert.Contains("Done", lines[3]);
            Assert.Contains("outer", lines[3]);
            Assert.Contains(" ms)", lines[3]);
            // The scope opened afterwards starts back at depth zero, so closing the outer scope
            // also reset the nesting.
            Assert.Equal(Indent(lines[0]), Indent(lines[4])); // the next scope is back at the outer level
            Assert.Contains("after", lines[4]);
        }

        [Fact]
        public void ASimpleScopeIsNotNestedAndCanBeSuppressed()
        {
            string m = Guid.NewGuid().ToString("N");
            List<string> lines = Capture(m, () =>
            {
                // A simple scope writes no Enter line, only a Leave line when disposed, and it
                // adds no nesting.
                using (var simple = new SimpleTraceScope(Code, "simple " + m))
                {
                    using (new TraceScope(Code, "child " + m))
                    {
                    }

                    // Duration can be read while the scope is still open.
                    Assert.True(simple.Duration >= 0);
                }

                using (var quiet = new SimpleTraceScope(Code, "quiet " + m))
                {
                    // Suppressed before disposal, the quiet scope writes nothing at all.
                    quiet.Suppress();
                }
            });

            // The three lines are the child's Enter and Leave, then the simple scope's Leave.
            Assert.Equal(3, lines.Count);
            Assert.Contains("child", lines[0]);
            Assert.Equal(Indent(lines[0]), Indent(lines[2])); // the child is not nested in the simple scope
            Assert.Contains("Scope Leave", lines[2]);
            Assert.DoesNotContain(lines, l => l.Contains("quiet"));
        }

        [Fact]
        public void TracerAndTraceEventWriteThroughSystemDiagnostics()
        {
            string m = Guid.NewGuid().ToString("N");
            var exception = new InvalidOperationException("broken " + m);
            List<string> lines = Capture(m, () =>
            {
                // The category comes first in the line, then the level in brackets and the
                // formatted message; here the 7 fills '{0}'.
                Tracer.Information("Cat." + m, "value {0} " + m, 7);
                Tracer.Error("Cat." + m, exception);
                // A true assertion writes nothing, so the four lines are Information, Error, the
                // failed Assert and the Exception.
                TraceEvent.Assert(true, "holds " + m);
                TraceEvent.Assert(false, "fails " + m);
                // TraceException returns the exception it was given, so it can be used inside a
                // throw.
                Assert.Same(exception, TraceEvent.TraceException(exception));
            });

            Assert.Equal(4, lines.Count);
            Assert.Contains("[Information]", lines[0]);
            Assert.Contains("value 7", lines[0]);
            Assert.StartsWith("Cat." + m, lines[0]);
            Assert.Contains("[Error]", lines[1]);
            Assert.Contains("InvalidOperationException", lines[1]);
            Assert.Contains("Assert", lines[2]);
            Assert.Contains("fails", lines[2]);
            Assert.Contains("Exception", lines[3]);
        }

        [Fact]
        public void TraceManagerAttachesANamedListenerAndSwitchesTheTracerOff()
        {
            string m = Guid.NewGuid().ToString("N");
            var manager = new TraceManager();
            var items = new List<TraceItem>();
            // The listener is registered under a name the test can later remove it by. Its Tracing
            // event delivers each line already split into level, category and message.
            var listener = (WorkItemTraceListener)manager.AddNewTraceListener("FrameworkBasics." + m, typeof(WorkItemTraceListener), "formatter", new Dictionary<string, object>());
            listener.WorkItemTesterDefaultTraceListener.Tracing += (s, e) =>
            {
                if (e.Message.Contains(m))
                {
                    items.Add(e);
                }
            };
            try
            {
                Tracer.Warning("Cat." + m, "first " + m);
                // Tracer is static, so switching it off here affects all tracing. The finally
                // turns it back on for later tests even if a call throws.
                manager.TracingEnabled = false;
                Tracer.Warning("Cat." + m, "second " + m);
            }
            finally
            {
                manager.TracingEnabled = true;
            }

            // After removal the listener gets nothing, so 'third' is not collected either.
            manager.RemoveTraceListener("FrameworkBasics." + m);
            Tracer.Warning("Cat." + m, "third " + m);

            // only the line written while tracing was on and the listener attached, split into its parts
            Assert.Single(items);
            Assert.Equal("Warning", items[0].Level);
            Assert.Equal("Cat." + m, items[0].Category);
            Assert.Equal("first " + m, items[0].Message);
        }

        [Fact]
        public void GuardThrowsTheExceptionItsNameSays()
        {
            // Each Guard method throws the exception type that its name implies. The name passed
            // in becomes ParamName, or ObjectName for the disposed check.
            Assert.Equal("arg", Assert.Throws<ArgumentNullException>(() => Guard.ArgumentNotNull(null, "arg")).ParamName);
            Assert.Throws<ArgumentNullException>(() => Guard.ArgumentNotNullOrEmptyString(null, "s"));
            Assert.Equal("s", Assert.Throws<ArgumentException>(() => Guard.ArgumentNotNullOrEmptyString(string.Empty, "s")).ParamName);
            Assert.Throws<ArgumentException>(() => Guard.ArgumentMatchesCondition(false, "condition"));
            Assert.Throws<InvalidOperationException>(() => Guard.MemberNotNull(null, "member"));
            Assert.Throws<InvalidOperationException>(() => Guard.MemberNotNullOrEmptyString(string.Empty, "member"));
            Assert.Throws<InvalidOperationException>(() => Guard.OperationIsValid(false));
            Assert.Equal("reader", Assert.Throws<ObjectDisposedException>(() => Guard.ObjectAlreadyDisposed(true, typeof(object), "reader")).ObjectName);

            // With valid input none of the methods throws.
            Guard.ArgumentNotNull(new object(), "arg");
            Guard.ArgumentNotNullOrEmptyString("x", "s");
            Guard.ArgumentMatchesCondition(true, "condition");
            Guard.MemberNotNull(new object(), "member");
            Guard.OperationIsValid(true);
            Guard.ObjectAlreadyDisposed(false, typeof(object), "reader");
        }

        [Fact]
        public void HierarchicalCollectionHoldsItsTreeAndRaisesItemEventsUpToTheRoot()
        {
            var root = new HierarchicalCollection();
            var folder = new HierarchicalCollectionItem(root) { IsFolder = true };
            root.Add(folder);
            var first = new HierarchicalCollectionItem(folder.Children) { Executable = true, Data = "first" };
            // The item is created without a parent and gets one when it is inserted.
            var second = new HierarchicalCollectionItem(null) { Executable = false, Data = "second" };
            folder.Children.Add(first);
            folder.Children.Insert(folder.Children.IndexOf(first) + 1, second);

            Assert.Same(folder.Children, second.Parent);
            // The child collection's OwnerItem points back to the folder, so a parent can be
            // walked up from any item.
            Assert.Same(folder, second.Parent.OwnerItem);
            Assert.Equal(1, folder.Children.IndexOf(second));

            var executed = new List<object>();
            var changed = new List<string>();
            var selected = new List<object>();
            // A handler on the child collection and one on the root both receive the execute
            // event, child first.
            root.NodeExecute += (s, e) => executed.Add(e.Item.Data);
            folder.Children.NodeExecute += (s, e) => executed.Add("child:" + e.Item.Data);
            root.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            root.SelectionChanged += (s, e) => selected.Add(e.Source);

            first.Execute();
            second.Execute(); // not executable: no event
            first.Expanded = true;
            first.Expanded = true; // unchanged: no event
            second.Selected = true;

            // Only the first item executed, and its event reached the child collection's handler
            // before the root's.
            Assert.Equal(new object[] { "child:first", "first" }, executed);
            Assert.Equal(new[] { "Expanded" }, changed);
            Assert.Equal(new object[] { second }, selected);

            // Moving an item takes it out of its old collection; a clone has neither children nor place.
            root.Add(second);
            Assert.DoesNotContain(second, folder.Children);
            Assert.Same(root, second.Parent);
            // The clone keeps IsFolder but has no children and no Parent.
            HierarchicalCollectionItem clone = folder.CloneContentOnly();
            Assert.True(clone.IsFolder);
            Assert.Empty(clone.Children);
            Assert.Null(clone.Parent);
        }

        [Fact]
        public void HierarchicalCollectionHoldsBackListChangesUntilTheLastEndUpdate()
        {
            var root = new HierarchicalCollection();
            var changes = new List<ListChangedType>();
            root.ListChanged += (s, e) => changes.Add(e.ListChangedType);

            // Update calls nest by count, so list changes stay held back until the count returns
            // to zero.
            root.BeginUpdate();
            root.BeginUpdate();
            root.Add(new HierarchicalCollectionItem(root));
            root.EndUpdate();
            root.Add(new HierarchicalCollectionItem(root));
            Assert.Empty(changes);

            root.EndUpdate(); // the last one: a single reset tells the bound controls
            // Both additions are reported together as one Reset, not as two ItemAdded events.
            Assert.Equal(ListChangedType.Reset, Assert.Single(changes));
            Assert.Equal(2, root.Count);

            // The extra EndUpdate is ignored, and the next addition raises ItemAdded again.
            root.EndUpdate(); // unmatched: changes are raised as before
            root.Add(new HierarchicalCollectionItem(root));
            Assert.Equal(ListChangedType.ItemAdded, changes.Last());
        }

        /// <summary>
        /// The two attributes register the class both under a string key and under the IDisposable
        /// type.
        /// </summary>
        [TypeCatalogEntry("FrameworkBasicsTests.Entry")]
        [TypeCatalogEntry(typeof(IDisposable))]
        private sealed class CatalogEntry : IDisposable
        {
            public void Dispose()
            {
            }
        }

        [Fact]
        public void TypeCatalogFindsTheTypesRegisteredByAttribute()
        {
            var catalog = new TypeCatalog();
            // RegisterAssembly finds the types through their attributes.
            catalog.RegisterAssembly(typeof(FrameworkBasicsTests).Assembly);

            Assert.Same(typeof(CatalogEntry), catalog.GetRegisteredType("FrameworkBasicsTests.Entry"));
            Assert.Same(typeof(CatalogEntry), catalog.GetRegisteredType(typeof(IDisposable)));
            // An unknown key gives null, unless the second argument asks for a
            // KeyNotFoundException.
            Assert.Null(catalog.GetRegisteredType("missing"));
            Assert.Throws<KeyNotFoundException>(() => catalog.GetRegisteredType("missing", true));
            // FindAll returns the keys whose key and type pass the predicate.
            Assert.Equal(new[] { "FrameworkBasicsTests.Entry" }, catalog.FindAll((key, type) => key.StartsWith("FrameworkBasicsTests", StringComparison.Ordinal)));
        }

        private sealed class SampleTokens : TokenProviderBase<string>
        {
            public SampleTokens()
                : base("sample")
            {
                // 'a.name' becomes the context plus the text after the colon, if there is any.
                // 'a.none' resolves to null, which leaves the token unchanged.
                this.AddToken("a.name", (token, parameters, context) => context + (parameters ?? string.Empty), false);
                this.AddToken("a.none", (token, parameters, context) => null, false);
            }
        }

        [Fact]
        public void TokenReplacerReplacesTheTokensItsProvidersResolve()
        {
            var replacer = new TokenReplacer();
            replacer.AddNewTokenProvider("sample", typeof(SampleTokens));

            // Working through the string: {a.name} becomes CTX and {a.name:-p} becomes CTX-p.
            // {a.none} stays because it resolves to null. {b.other} stays because no provider
            // serves it.
            Assert.Equal("x/CTX/CTX-p/{a.none}/{b.other}", replacer.ReplaceTokens("x/{a.name}/{a.name:-p}/{a.none}/{b.other}", "CTX"));
            Assert.Equal("sample", replacer.TokenProviders["sample"].Key);

            replacer.RemoveTokenProvider(typeof(SampleTokens));
            Assert.Empty(replacer.TokenProviders);
            // With the provider removed, the same token is left as written.
            Assert.Equal("{a.name}", replacer.ReplaceTokens("{a.name}", "CTX"));
        }

        [Fact]
        public void GetPrivateProfileStringReadsIniFilesOrGivesTheDefault()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".ini");
            // The file has a decoy key in another section, a comment line, padding around the key,
            // and a quoted value.
            File.WriteAllText(path, "[Other]\nKey=wrong\n[Dokorg]\n; comment\n Register = \"Steuern\" \nOrdner=2024\n");
            try
            {
                var value = new StringBuilder();
                // Section and key match regardless of case, and the padding and quotes are
                // removed; the return value is the length, 7.
                Assert.Equal(7, Windowing.GetPrivateProfileString("dokorg", "register", "", value, 255, path));
                Assert.Equal("Steuern", value.ToString());
                // A buffer size of 3 leaves room for two characters and the terminator, so '2024'
                // comes back as '20' and the result is 2.
                Assert.Equal(2, Windowing.GetPrivateProfileString("Dokorg", "Ordner", "", value, 3, path));
                Assert.Equal("20", value.ToString());
                // A missing key with an empty default copies nothing and returns 0.
                Assert.Equal(0, Windowing.GetPrivateProfileString("Dokorg", "Bereich", "", value, 255, path));
                // A missing file still yields the default, whose length of 3 is returned.
                Assert.Equal(3, Windowing.GetPrivateProfileString("Dokorg", "Bereich", "def", value, 255, path + ".missing"));
                Assert.Equal("def", value.ToString());
            }
            finally
            {
                File.Delete(path);
            }
        }

        private static int Indent(string line)
        {
            // "HH:mm:ss.fff T<thread> " precedes the indentation of the scope depth.
            int start = line.IndexOf(' ', line.IndexOf(" T", StringComparison.Ordinal) + 2) + 1;
            // Counts the spaces after the thread field; each nested level adds to this count.
            int i = start;
            while (i < line.Length && line[i] == ' ')
            {
                i++;
            }

            return i - start;
        }

        private sealed class LineListener : TraceListener
        {
            private readonly string marker;
            /// <summary>
            /// Write may deliver parts of a line before WriteLine ends it, so the parts are
            /// gathered here. The lock covers trace written from several threads.
            /// </summary>
            private readonly StringBuilder pending = new StringBuilder();

            public LineListener(string marker)
            {
                this.marker = marker;
            }

            public List<string> Lines { get; } = new List<string>();

            public override void Write(string message)
            {
                lock (this.pending)
                {
                    this.pending.Append(message);
                }
            }

            public override void WriteLine(string message)
            {
                lock (this.pending)
                {
                    this.pending.Append(message);
                    string line = this.pending.ToString();
                    this.pending.Clear();
                    // Only lines containing the test's marker are kept, and the buffer is cleared
                    // either way.
                    if (line.Contains(this.marker))
                    {
                        this.Lines.Add(line);
                    }
                }
            }
        }
    }
}
