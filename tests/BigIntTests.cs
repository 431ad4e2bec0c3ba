using System.Windows.Forms;
using Xunit;

namespace Tests
{
	public class BigIntTests
	{
		[Fact]
		public void Addition()
		{
			using (var form = new BigInt.Form1())
			{
				((TextBox)form.Controls.Find("textBox1", true)[0]).Text = "123";
				((TextBox)form.Controls.Find("textBox2", true)[0]).Text = "456";
				((Button)form.Controls.Find("button1", true)[0]).PerformClick();
				Assert.Equal("579", ((TextBox)form.Controls.Find("textBox3", true)[0]).Text);
			}
		}
	}
}
