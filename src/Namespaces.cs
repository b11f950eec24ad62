// The files import these namespaces but read no type from them; C# needs each to hold a type.
namespace BY.Game
{
    static class BYGameNamespace { }
}

namespace DataModel
{
    static class DataModelNamespace { }
}
