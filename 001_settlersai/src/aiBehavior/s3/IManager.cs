/*
 * Common contract for faction managers: a Run step and a type tag.
 */
namespace settlers_ai.aiBehavior.s3
{ 
    public interface IManager
    {
        bool Run();
        ManagerTyp GetManagerTyp();
    }
}
