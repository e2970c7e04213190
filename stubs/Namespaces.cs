// Stand-in for the namespaces of DOTween (DG.Tweening), ootii messages (com.ootii.Messages), ArabicSupport and the
// older Fyber SDK (Fyber, Fyber.PubSub): src files only import them and use nothing from them, so each is an empty
// namespace. (With a global namespace Fyber, FyberAds names the SDK class as FyberPlugin.Fyber.)
namespace DG.Tweening { }
namespace com.ootii.Messages { }
namespace ArabicSupport { }
namespace Fyber.PubSub { }
