// Stand-in for Battlehub's Dispatcher: several scripts import the namespace and use nothing from it.
namespace Battlehub.Dispatcher
{
    public class Dispatcher { }
}
