/// <summary>
/// Base for grid row data; SetData here ignores its input.
/// </summary>
public class HADataBase
{
	protected int mIndex;
	public int Index { get { return mIndex; } }
	public virtual void SetData(JSONObject data) { }
}
