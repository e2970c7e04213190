// Namespaces that only `using` lines name; nothing is used from any of them.
namespace Scores { }
namespace CSFramework { }
namespace Assets.ScriptsLean.Localization { }
namespace Assets.Common.Scripts { }
namespace Ramjet { }
namespace QuateraCore { }
namespace GarviVel { }
namespace LevelTransition { }
namespace AssetBundles { }
