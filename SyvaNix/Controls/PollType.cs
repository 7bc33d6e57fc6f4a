/*
 * Names the two kinds of poll: yes-or-no answers or numeric answers.
 */
namespace SyvaNix.Controls
{
	public enum PollType
	{
		YesOrNot,
		Numeric
	}
}
