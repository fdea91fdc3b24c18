/*
 * Declares a changelog panel contract with a version and a last-panel flag, whose next-step and
 * restart events each pass an int version.
 */
namespace BRANELOR.Kasse.Changelog
{
    public interface IChangeLogPanel
    {
        event NextStepHandler NextStepRequested;

        event RestartRequestedHandler RestartRequested;

        bool IsLast { get; set; }

        int Version { get; set; }

        void Initialize();
    }



    public delegate void NextStepHandler(int currentVersion);
    public delegate void RestartRequestedHandler(int currentVersion);
}
