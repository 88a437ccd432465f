// Stand-in for namespaces the scripts import but take nothing from (SimpleJSON, Extensions, UI_Viewer, tk2dRuntime.TileMap).
// A namespace only exists for `using` once it holds a type, hence one internal marker in each.
namespace SimpleJSON { internal static class NamespaceMarker { } }
namespace Extensions { internal static class NamespaceMarker { } }
namespace UI_Viewer { internal static class NamespaceMarker { } }
namespace tk2dRuntime.TileMap { internal static class NamespaceMarker { } }
