using System;
using System.Data.Common;
using System.Globalization;

namespace Sellaza.Epayment.DotNetExtensions
{
	/// <summary>
	/// Extension methods related to DbConnection that are useful with DotNetExtensions.
	/// </summary>
	public static class DbConnections
	{
		/// <summary>
		/// Format a CLR value according to the DBMS. Useful for formatting parameters to be sent to a DBMS query.
		/// </summary>
		public static string GetSqlOfValue(this DbConnection connection, object clrValue)
		{
			if (clrValue == null)
				return "NULL";
			if (clrValue.GetType() == typeof(string))
				return Strings.Apostrophize(clrValue.ToString().TrimEnd().Replace("'", "''"));
			if (clrValue.GetType() == typeof(DateTime))
				return Strings.Apostrophize(((DateTime)clrValue).ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture));
			if (clrValue.GetType() == typeof(Guid))
				return Strings.Apostrophize(clrValue.ToString());
			if (clrValue.GetType() == typeof(bool))
				if ((bool)clrValue)
					return "1";
				else
					return "0";
			return Convert.ToString(clrValue, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Escape characters used as wildcards in LIKE operations. This escapes _ and % by putting them into square brackets.
		/// </summary>
		/// <see cref="Strings.EscapeLike(string)"/>
		/// <see cref="DbConnections.EscapeLikeString(DbConnection, string)"/>
		public static string EscapeLikeString(this DbConnection connection, string str)
		{
			return str.Replace("_", "[_]").Replace("%", "[%]");
		}

		/// <summary>
		/// Takes a database connection string and replaces the password (if any) with "***". Useful for when a connection string is logged for debugging or support.
		/// </summary>
		public static string MaskPassword(string connectionString)
		{
			string resultConnectionString = connectionString;

			const string passwordKey = ";Password=";
			int passwordKeyIndex = connectionString.IndexOf(passwordKey, StringComparison.InvariantCultureIgnoreCase);
			if (passwordKeyIndex != -1)
			{
				int passwordBeginPosition = passwordKeyIndex + passwordKey.Length;
				if (passwordBeginPosition < connectionString.Length)
				{
					int passwordEndPosition;
					if (Strings.Char(connectionString, passwordBeginPosition) == '\"')
					{
						passwordBeginPosition++;
						if (passwordBeginPosition < connectionString.Length)
						{
							passwordEndPosition = Strings.Pos(connectionString, "\"", passwordBeginPosition);
						}
						else
						{
							passwordEndPosition = connectionString.Length;
						}
					}
					else
					{
						passwordEndPosition = Strings.Pos(connectionString, ";", passwordBeginPosition);
					}
					if (passwordEndPosition >= connectionString.Length)
					{
						resultConnectionString = connectionString.Substring(0, passwordBeginPosition) + "***";
					}
					else
						if (passwordEndPosition > passwordBeginPosition)
						{
							resultConnectionString = connectionString.Substring(0, passwordBeginPosition) + "***" + connectionString.Substring(passwordEndPosition);
						}
				}
			}

			return resultConnectionString;
		}
	}
}
