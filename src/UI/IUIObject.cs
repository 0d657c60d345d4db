namespace UI
{
	/// <summary>
	/// UI parts that UIManager initialises with the stage's manager.
	/// </summary>
	public interface IUIObject
	{
		void Init(BaseGameManager manager);
	}
}
