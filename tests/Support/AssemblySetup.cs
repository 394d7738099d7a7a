// The tests point process-wide settings (environment variables) at loopback servers: run them one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
