/*
 * String helpers that truncate with a trailing ellipsis and wrap text to a line length.
 */
using System.Text;

public static class StringExtensions
{
	public static string ShortenTo(this string stringToShorten, int shortenedLength)
	{
		if(shortenedLength >= stringToShorten.Length)
			return stringToShorten;

		// Keeps shortenedLength - 3 characters, so the result with its ellipsis is exactly
		// shortenedLength long: "abcdefgh" at 5 gives "ab...".
		return stringToShorten.Substring(0, shortenedLength - 3) + "...";
	}

	public static string FitIn(this string stringToFit, int fitLength, bool checkForNewlines = false)
	{
		StringBuilder builder = new StringBuilder(stringToFit);
		int x = 0;
		int length = builder.Length;
		bool newlineFound;
		int newlinePos;

		// x marks the current line start; each pass looks back from x + fitLength for a newline
		// (if requested) or a space, which becomes a break, so "hello world" at 6 becomes
		// "hello\nworld". With no break point, "-\n" splits the word.
		while(length - x > fitLength)
		{
			newlineFound = false;
			newlinePos = 0;

			if(checkForNewlines)
			{
				for(int i = fitLength + x ; i > x && !newlineFound ; i--)
				{
					if(builder[i] == '\n')
					{
						newlineFound = true;
						newlinePos = i;
					}
				}
			}

			for(int i = fitLength + x ; i > x && !newlineFound ; i--)
			{
				if(builder[i] == ' ')
				{
					newlineFound = true;
					builder[i] = '\n';
					newlinePos = i;
				}
			}

			if(newlineFound)
			{
				x = newlinePos;
			}
			else
			{
				builder.Insert(x + fitLength - 1, "-\n");
				x += fitLength;
			}
		}

		return builder.ToString();
	}
}
