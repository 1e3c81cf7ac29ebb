/*
 * Links a client to one module, with the module reachable through a required navigation.
 */
using Model.TuningSection;

namespace Model.ClientSection
{
    public class ClientModule
    {
        public int ClientModuleId { get; set; }
        public int ClientId { get; set; }
        public int ModuleId { get; set; }
        public Module Module { get; set; } = null!;
    }
}
