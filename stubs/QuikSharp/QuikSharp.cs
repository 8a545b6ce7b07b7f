// Stand-in for the QuikSharp library, which reaches the QUIK terminal through its Lua scripts.
// The program only names these types (usings and aliases) and calls none of their members, so
// they stand here empty.
namespace QuikSharp
{
    public class Quik
    {
    }
}

namespace QuikSharp.DataStructures
{
    public class Order
    {
    }

    public class Security
    {
    }
}

namespace QuikSharp.DataStructures.Transaction
{
    public class Transaction
    {
    }
}
