// Stand-in for the host program's SDK: namespaces that the two parts import and use nothing from.
// Each holds one internal marker type, since a namespace with no type does not exist for the compiler.
namespace EllieMae.Encompass.BusinessEnums { internal static class NamespaceMarker { } }
namespace EllieMae.Encompass.BusinessObjects.Persistence { internal static class NamespaceMarker { } }
namespace EllieMae.Encompass.Collections { internal static class NamespaceMarker { } }
namespace EllieMae.Encompass.Controls { internal static class NamespaceMarker { } }
namespace EllieMae.Encompass.Forensics { internal static class NamespaceMarker { } }
namespace EllieMae.Encompass.InputHandlers { internal static class NamespaceMarker { } }
namespace EllieMae.Encompass.Query { internal static class NamespaceMarker { } }
namespace EllieMae.Encompass.Reporting { internal static class NamespaceMarker { } }
namespace EllieMae.Encompass.Services { internal static class NamespaceMarker { } }
namespace EllieMae.Encompass.Timers { internal static class NamespaceMarker { } }
namespace EllieMae.EMLite.Trading { internal static class NamespaceMarker { } }
namespace EllieMae.EMLite.Workflow { internal static class NamespaceMarker { } }
namespace EllieMae.Encompass.BusinessObjects.Users.Personas { internal static class NamespaceMarker { } }
