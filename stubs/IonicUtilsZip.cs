// Stub: the empty namespace Ionic.Utils.Zip, which MainCommands names in a using line but calls
// nothing of; no served package has it.
namespace Ionic.Utils.Zip
{
}
