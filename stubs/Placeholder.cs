// Stand-in namespaces for outside code of which the scripts import a namespace and use nothing:
// the Facebook SDK for Unity (Facebook.Unity) and an effects asset (FGUnity). A namespace reaches
// another assembly only through a type in it, hence the empty marker classes.
namespace Facebook.Unity { internal static class NamespaceMarker { } }
namespace FGUnity { internal static class NamespaceMarker { } }
