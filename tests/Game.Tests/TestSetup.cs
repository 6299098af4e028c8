using Xunit;

// The game keeps statics (Player.player, TeslaGUIManager.manager, ...): tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
