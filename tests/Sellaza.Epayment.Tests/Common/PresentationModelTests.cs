/*
 * Tests helpers of the presentation model: the Event wrapper's handler rules, the Empty form of
 * list-change arguments, path preparation and comparison, the culture switch in Translation, focus
 * routing through nested TabManagers, and reflection over property paths. The nested classes give
 * fixed handlers, a focus recorder and a small object graph that the tests work on. The
 * Translation test changes process-wide culture state and puts it back in a finally block.
 */
namespace Sellaza.Epayment.Tests
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.IO;
    using System.Threading;
    using Sellaza.Epayment.Common.PresentationModel;
    using Sellaza.Epayment.DotNetExtensions;
    using Sellaza.Epayment.DotNetExtensions.Exceptions;
    using Xunit;

    public class PresentationModelTests
    {
        /// <summary>
        /// Records the order in which its two instance handlers run.
        /// </summary>
        private class Listener
        {
            public readonly List<string> Calls = new List<string>();
            public void First(object sender, EventArgs e) { Calls.Add("first"); }
            public void Second(object sender, EventArgs e) { Calls.Add("second"); }
        }

        /// <summary>
        /// Exists only to check that Event refuses a handler with no target instance.
        /// </summary>
        private static void StaticHandler(object sender, EventArgs e) { }

        /// <summary>
        /// Keeps the last index it was asked to focus; -1 means SetFocus was never called.
        /// </summary>
        private class Part : ITabManager
        {
            public int Focused = -1;
            public void SetFocus(int tabIndex) { Focused = tabIndex; }
        }

        public class Address { public string City { get; set; } }

        /// <summary>
        /// Code has no setter and Lines can be indexed, so the path tests can check a read-only
        /// segment and an indexer.
        /// </summary>
        public class Customer
        {
            public string Name { get; set; }
            public Address Address { get; set; }
            public string Code { get { return "C1"; } }
            public List<string> Lines { get; set; }
        }

        [Fact]
        public void EventCallsItsHandlersInOrderAndRefusesStaticOrRepeatedOnes()
        {
            var listener = new Listener();
            var evt = new Event<EventArgs>();
            evt += listener.First;
            evt += listener.Second;
            evt.Call(this, EventArgs.Empty);
            Assert.Equal(new[] { "first", "second" }, listener.Calls);

            // Adding the same instance method a second time throws, and so does adding a static
            // method.
            Assert.Throws<InvalidArgumentException>(() => evt += new EventHandler<EventArgs>(listener.First));
            Assert.Throws<InvalidArgumentException>(() => evt += new EventHandler<EventArgs>(StaticHandler));

            // Removing First leaves Second attached, so only "second" runs afterwards.
            evt -= listener.First;
            listener.Calls.Clear();
            evt.Call(this, EventArgs.Empty);
            Assert.Equal(new[] { "second" }, listener.Calls);
        }

        [Fact]
        public void EventClearDetachesEveryHandler()
        {
            var listener = new Listener();
            var evt = new Event<EventArgs>();
            evt += listener.First;

            evt.Clear();
            evt.Call(this, EventArgs.Empty);
            Assert.Empty(listener.Calls);

            // After Clear the event can be used again, and a newly added handler runs normally.
            evt += listener.First;
            evt.Call(this, EventArgs.Empty);
            Assert.Equal(new[] { "first" }, listener.Calls);
        }

        [Fact]
        public void ListChangedArgsEmptyIsAChangeWithoutItems()
        {
            // Empty turns any arguments into a change with action None, no items and a starting
            // index of -1, even when the source was a Reset.
            var empty = new ObservableListChangedEventArgs(ObservableListChangedAction.Reset).Empty;

            Assert.Equal(ObservableListChangedAction.None, empty.Action);
            Assert.Null(empty.NewItems);
            Assert.Null(empty.OldItems);
            Assert.Equal(-1, empty.NewStartingIndex);
        }

        [Fact]
        public void PathsPrepareATypedNameAndCompareLocations()
        {
            // Sets the variable that the %...% part of the next path is expanded from.
            Environment.SetEnvironmentVariable("SELLAZA_TEST_SLIPS", "/data/slips");

            // Surrounding spaces and quotes are stripped before the variable is expanded.
            Assert.Equal("/data/slips/a.bmp", Paths.PreparePathName("  \"%SELLAZA_TEST_SLIPS%/a.bmp\" "));
            // The ".." is resolved and letter case is ignored, so both strings name the same
            // folder. A name that is only a prefix of another does not match.
            Assert.True(Paths.AreEqual("/data/x/../slips", "/DATA/slips"));
            Assert.False(Paths.AreEqual("/data/slips", "/data/slip"));
            // Only the extension is removed. The expected value is built with Path.Combine, so it
            // uses the platform's separator.
            Assert.Equal(Path.Combine("/data", "report"), Paths.GetFullNameWithoutExtension("/data/report.txt"));
        }

        [Fact]
        public void TranslationSwitchesTheThreadCultureAndReportsOnlyChanges()
        {
            CultureInfo original = Translation.TargetCulture;
            CultureInfo threadCulture = Thread.CurrentThread.CurrentCulture;
            CultureInfo threadUICulture = Thread.CurrentThread.CurrentUICulture;
            var changes = new List<string>();
            PropertyChangedEventHandler handler = (sender, e) => changes.Add(e.PropertyName);
            Translation.PropertyChanged += handler;
            try
            {
                // Picks a culture that differs from the current one, so that the first assignment
                // is a real change.
                var target = new CultureInfo(original.Name == "fr-CH" ? "de-CH" : "fr-CH");
                Translation.TargetCulture = target;
                // Setting the same culture again must raise no second notification, so changes
                // ends up with exactly one entry.
                Translation.TargetCulture = target;

                Assert.Equal(target, Thread.CurrentThread.CurrentCulture);
                Assert.Equal(target, Thread.CurrentThread.CurrentUICulture);
                Assert.Equal(new[] { "TargetCulture" }, changes);
            }
            finally
            {
                Translation.PropertyChanged -= handler;
                Translation.TargetCulture = original;
                Thread.CurrentThread.CurrentCulture = threadCulture;
                Thread.CurrentThread.CurrentUICulture = threadUICulture;
            }
        }

        [Fact]
        public void TabManagerRoutesFocusToThePartOwningTheIndex()
        {
            var field = new Part();
            var inner = new TabManager();
            // The inner manager owns index 2 inside the outer one. SetFocus(2) on the outer
            // manager goes through the inner one and reaches field.
            inner.TabTable.Add(2, field);
            var outer = new TabManager();
            outer.TabTable.Add(1, new Part());
            outer.TabTable.Add(2, inner);

            outer.SetFocus(2);
            Assert.Equal(2, field.Focused);
            // Index 3 is in no table, so ContainsTabIndex gives false and SetFocus throws
            // KeyNotFoundException.
            Assert.False(outer.ContainsTabIndex(3));
            Assert.Throws<KeyNotFoundException>(() => outer.SetFocus(3));
        }

        [Fact]
        public void PropertyPathsAreSetThroughTheirLastSegmentAndCheckedAgainstTypes()
        {
            var customer = new Customer { Address = new Address(), Lines = new List<string> { "a", "b" } };

            Reflections.SetPropertyByPath(customer, "Address.City", "Bern");
            Reflections.SetPropertyByPath(customer, "Name", "Muster");
            // Setting the read-only Code, or a path whose Address is null as on the next line,
            // throws nothing.
            Reflections.SetPropertyByPath(customer, "Code", "X");
            Reflections.SetPropertyByPath(new Customer(), "Address.City", "Bern");
            Assert.Equal("Bern", customer.Address.City);
            Assert.Equal("Muster", customer.Name);
            // A path segment can carry an index: "Lines[1]" gives the second element, "b".
            Assert.Equal("b", customer.GetPropertyValue("Lines[1]"));

            typeof(Customer).CheckBindingExpression("Address.City");
            // Street does not exist on Address, so checking that path against the type throws.
            Assert.Throws<InvalidArgumentException>(() => typeof(Customer).CheckBindingExpression("Address.Street"));
        }
    }
}
