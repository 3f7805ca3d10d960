/*
 * Namespaces of outside libraries that the game names only in a using directive and uses nothing
 * from: Bamboo.Utils (VoicemakerTypeSelectorPressed.cs), PotatoFramework.UI (GameController.cs) and
 * GardetecGames (src/GarvaLor/GardetecGameSDK.cs). Declared empty so those usings resolve.
 */
namespace Bamboo.Utils { }
namespace PotatoFramework.UI { }
namespace GardetecGames { }
