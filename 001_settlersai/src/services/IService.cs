/*
 * Declares a runnable service contract whose implementations identify their kind through a
 * ServiceTyp value.
 */
namespace settlers_ai.services
{
    public interface IService
    {
        bool Run();
        ServiceTyp GetServiceTyp();
    }

    /// <summary>
    /// Each value names a service kind an implementation returns from GetServiceTyp.
    /// </summary>
    public enum ServiceTyp
    {
        ANTI_STUCK_SERVICE,
        SCRIPT_SERVICE,
        SETTLER_SERVICE,
        TOOL_SERVICE,
        VIRTUAL_HEALTH_SERVICE,
        FIX_BROKEN_TOWER_DOORS_SERVICE
    }
}
