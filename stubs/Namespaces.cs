// Stand-in for the namespaces of DOTween (DG.Tweening), ootii messages (com.ootii.Messages) and ArabicSupport:
// src files only import them and use nothing from them, so each is an empty namespace.
namespace DG.Tweening { }
namespace com.ootii.Messages { }
namespace ArabicSupport { }
