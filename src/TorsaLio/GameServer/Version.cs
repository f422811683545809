/*
 * Carries build and patch version numbers as public int fields.
 */
namespace TorsaLio.GameServer
{
    public class Version
    {
        public int _build_version;
        public int _patch_version;
    }
}
