/*
 * Declares the lifecycle of one editor state: initialise, enable, disable, input handling,
 * per-frame and fixed-step updates with their time steps, and teardown. Disable and teardown can
 * be told which state comes next.
 */
namespace FG.Common
{
    public interface ILevelEditorState
    {
        void Initialise();
        void EnableState();
        void DisableState(ILevelEditorState nextState = null);
        void ProcessDebugInput();
        void ProcessInput();
        void ProcessBackClick();
        void Update(float deltaTime);
        void FixedUpdate(float fixedDeltaTime);
        void Teardown(ILevelEditorState nextState);
        bool IsEditGameplayState();
    }
}
