// Stand-in for namespaces of Boo's compiler that the macros import but use nothing from: one empty type
// in each, so that their `using` lines compile.
namespace Boo.Lang.Compiler.TypeSystem { public static class TypeSystemNamespace { } }
namespace Boo.Lang.Compiler.TypeSystem.Services { public static class ServicesNamespace { } }
namespace Boo.Lang.Compiler.TypeSystem.Core { public static class CoreNamespace { } }
namespace Boo.Lang.Compiler.TypeSystem.Internal { public static class InternalNamespace { } }
namespace Boo.Lang.Compiler.TypeSystem.Generics { public static class GenericsNamespace { } }
namespace Boo.Lang.Compiler.TypeSystem.Builders { public static class BuildersNamespace { } }
namespace Boo.Lang.Compiler.Steps { public static class StepsNamespace { } }
namespace Boo.Lang.Compiler.Ast.Visitors { public static class VisitorsNamespace { } }
