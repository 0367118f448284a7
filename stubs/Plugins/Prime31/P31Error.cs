// Stand-in for Prime31 (P31RestKit): the error a Prime31 plugin reports.
namespace Prime31
{
	public class P31Error
	{
		public string message { get; set; }

		public P31Error(string message)
		{
			this.message = message;
		}

		public override string ToString()
		{
			return message;
		}
	}
}
