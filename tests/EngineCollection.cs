using Xunit;

[CollectionDefinition("engine", DisableParallelization = true)]
public class EngineCollection { }
