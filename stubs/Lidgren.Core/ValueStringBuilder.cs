// Stand-in for the utility library Lidgren.Core, which is not served anywhere: written from its
// callers in SettingsData.
using System.Text;

namespace Lidgren.Core
{
	/// <summary>
	/// Builds text; numbers are formatted in the current culture, floats so that they parse back
	/// to the same value.
	/// </summary>
	public struct ValueStringBuilder
	{
		private readonly StringBuilder m_builder;

		public ValueStringBuilder(int capacity)
		{
			m_builder = new StringBuilder(capacity);
		}

		public void Append(string str)
		{
			m_builder.Append(str);
		}

		public void AppendLine(string str)
		{
			m_builder.AppendLine(str);
		}

		public void AppendLine(int value)
		{
			m_builder.Append(value).AppendLine();
		}

		public void AppendLine(float value)
		{
			m_builder.Append(value).AppendLine();
		}

		public override string ToString()
		{
			return m_builder.ToString();
		}
	}
}
