/*
 * Runs the whole program through Application.Main with scripted standard input, one drag per line
 * given as source, destination and position, and compares the trees it prints. The last test calls
 * MainPageViewModel directly and checks the order of its change events.
 */
using System;
using System.IO;
using System.Windows;
using Xunit;

namespace TestTreeView1.Tests
{
    // The tests share the console, so they stay in one class, which runs them one at a time.
    public class ProgramTests
    {
        private const string Tree = "ParentA\n  ChildA1\n  ChildA2\nParentB\nParentC\n  ChildC1\n  ChildC2\n    ChidlC2A\n    ChidlC2B\n    ChidlC2C\n    ChidlC2D\n  ChildC3\nParentD\n";

        /// <summary>
        /// xUnit makes a new instance for each test, so each test reads only the errors that its
        /// own run wrote.
        /// </summary>
        private readonly StringWriter error = new StringWriter();

        // Starts the program as its Main does, with this standard input, and returns its output.
        private string Start(string input)
        {
            // The newline is fixed to "\n" so that the expected strings match on any platform.
            var output = new StringWriter { NewLine = "\n" };
            Console.SetIn(new StringReader(input));
            Console.SetOut(output);
            Console.SetError(this.error);
            // Main prints the tree once at start and again after each input line, so the tests
            // after the first check only the end of the output.
            Application.Main();
            return output.ToString();
        }

        [Fact]
        public void StartShowsTheTreeOfSearchItems()
        {
            Assert.Equal(Tree, this.Start(""));
        }

        [Fact]
        public void DropIsAcceptedOnlyBetweenSiblingsAndInsideTurnsIntoAfter()
        {
            var output = this.Start("ChildA2 ChildA1 Before\nChildC1 ChildC3 Inside\nChildA1 ParentB After\nParentD ParentD Before");
            // Only two moves show up: ChildA2 swaps with ChildA1, and ChildC1 lands after ChildC3
            // at the same level. The other two lines leave the tree as it was.
            Assert.EndsWith(Tree.Replace("A1\n  ChildA2", "A2\n  ChildA1").Replace("  ChildC1\n", "").Replace("C3\n", "C3\n  ChildC1\n"), output);
        }

        [Fact]
        public void UnhandledErrorIsReportedToThePageAndTheProgramGoesOn()
        {
            var output = this.Start("Nobody ParentA After\nParentD ParentA Before");
            // No header is "Nobody", so First throws on that line.
            Assert.StartsWith("Uncaught Error: Unhandled Error in Silverlight Application Sequence contains no matching element", this.error.ToString());
            // ParentD now comes before ParentA, which shows that the line after the failure still
            // ran.
            Assert.EndsWith("ParentD\n" + Tree.Replace("ParentD\n", ""), output);
        }

        [Fact]
        public void RaisePropertyChangedRaisesOneEventPerNameInOrder()
        {
            var viewModel = new MainPageViewModel();
            var names = "";
            viewModel.PropertyChanged += (sender, e) => names += e.PropertyName + ";";
            // With no names, no event is raised at all.
            viewModel.RaisePropertyChanged();
            viewModel.RaisePropertyChanged("SearchDef", "Name");
            Assert.Equal("SearchDef;Name;", names);
        }
    }
}
