using Xunit;

// The app keeps its state in statics (App.CurrentApp, Application.Current, the local database): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
