/*
 * An empty form that passes 0 to its base constructor.
 */
namespace form
{
	//______________________________________________________
	//		デバッグ画面 (Config.DEBUG のときだけゲーム画面から積まれる)
	public class DebugForm : MyFormBase
	{
		public DebugForm() : base(0)
		{
		}
	}
}
