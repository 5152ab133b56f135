namespace SyreRia
{
	public class StateInfo
	{
		private string name;
		private string code;
		public StateInfo() {}
		
		public string Code 
		{
			get 					{ return code; }
			set 					{ code = value; }
		}

		public string Name 
		{
			get 					{ return name; }
			set 					{ name = value; }
		}
	}
}
