/*
 * Shared helpers for the tests. They find sample files in the data folder beside the test binaries
 * and load one with an exception instead of null. They also flatten grouped segments and TREs into
 * arrays in order and find a field by tag.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Input;
using ESRI.SensorModel.CSM.ViewModel;

namespace ViewModel.Tests
{
    /// <summary>
    /// The committed test files and lookups into the loaded view models.
    /// </summary>
    internal static class TestData
    {
        internal static string PathOf(string aName)
        {
            // AppContext.BaseDirectory is the test output directory, so the data files must be
            // copied there.
            return Path.Combine(AppContext.BaseDirectory, "data", aName);
        }

        internal static ISDViewModelNITF Load(DataSrcISDViewModel aSource, string aName)
        {
            ISDViewModelNITF isd = aSource.LoadISD(PathOf(aName));
            // A failed load fails the test with the file name here instead of as a null reference
            // later.
            if (isd == null)
            {
                throw new InvalidOperationException("could not load " + aName);
            }
            return isd;
        }

        // The segments of the tree, groups opened, in order.
        internal static NITFStdDataSegmentViewModel[] Segments(ISDViewModelNITF aISD)
        {
            return aISD.StdDataSegmentViewModels.SelectMany(s => s is NITFStdDataSegmentViewModelCollection
                ? ((NITFStdDataSegmentViewModelCollection)s).NITFStdDataSegmentViewModels
                : new[] { (NITFStdDataSegmentViewModel)s }.ToList()).ToArray();
        }

        internal static NITFDataFieldViewModel Field(DataFieldViewModelCollection aFields, string aTag)
        {
            // SingleOrDefault gives null when no field has the tag and throws if two fields share
            // it.
            return aFields.DataFieldViewModels.OfType<NITFDataFieldViewModel>().SingleOrDefault(f => f.FieldTag == aTag);
        }

        internal static TREViewModel[] TREs(System.Collections.Generic.List<ITREViewModel> aTREs)
        {
            // Collections are opened one level deep, and anything else is cast to TREViewModel, so
            // another ITREViewModel type would throw InvalidCastException.
            return aTREs.SelectMany(t => t is TREViewModelCollection ? ((TREViewModelCollection)t).TREViewModels
                                                                    : new[] { (TREViewModel)t }.ToList()).ToArray();
        }
    }

    /// <summary>
    /// A command of the test's own, for the allowed operations.
    /// </summary>
    internal sealed class TestCommand : ICommand
    {
        /// <summary>
        /// The command's state never changes, so the accessors keep no handler.
        /// </summary>
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object aParameter) { return true; }

        public void Execute(object aParameter) { }
    }
}
