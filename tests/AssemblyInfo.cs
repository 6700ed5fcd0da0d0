/*
 * The engine stand-in is one global world, so the tests run one at a time.
 */
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
