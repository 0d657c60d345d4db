/// <summary>
/// A stage object that StageBehavior initialises with the stage's manager.
/// </summary>
public interface IStageObject
{
    void Init(BaseGameManager manager);
}
