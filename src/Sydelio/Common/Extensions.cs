// Extension methods of the framework. GameData imports this namespace.
namespace Sydelio.Extensions
{
}
