using Xunit;

// WinForms and GDI+ under Mono are not safe to use from several test classes at once: run the classes one by one.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
