using System;
using System.Windows.Forms;
using System.Drawing;

namespace Telnovex.UI
{
	#region 'ComboBoxEntry' Class
	/// <summary>
	/// To entry in a combo box's item collection that holds a value and can be used
	/// by some user interface routines.
	/// </summary>
	internal class ComboBoxEntry<TDataType>
	{
		private TDataType	m_value;
		private String		m_text;

		/// <summary>
		/// Initializes an instance of this class.
		/// </summary>
		/// <param name="value">The value to be held in this entry.</param>
		public ComboBoxEntry(TDataType value)
		{
			m_value = value;
			// A null value throws here when TDataType is a reference type, because ToString() is
			// called on it.
			m_text = value.ToString();
		}

		/// <summary>
		/// Initializes an instance of this class.
		/// </summary>
		/// <param name="text">The text to be shown for this entry.</param>
		/// <param name="value">The value to be held in this entry.</param>
		public ComboBoxEntry(String text, TDataType value)
		{
			m_text = text;
			m_value = value;
		}

		/// <summary>
		/// Gets the text to be shown for this entry.
		/// </summary>
		public String Text
		{
			get
			{
				return m_text;
			}
		}

		/// <summary>
		/// Gets the value held by this entry.
		/// </summary>
		public TDataType Value
		{
			get
			{
				return m_value;
			}
		}

		/// <summary>
		/// Used for implicitly constructing an object from a string to use, for example
		/// in ComboBox.Items.Add(string).
		/// </summary>
		/// <param name="p">The string to create an entry for.</param>
		/// <returns>A ComboxBoxEntry instance encapsulating the given string.</returns>
		public static implicit operator ComboBoxEntry<TDataType>(TDataType p)
		{
			// This goes through the single-argument constructor, so the shown text is p.ToString()
			// and a null p throws.
			return new ComboBoxEntry<TDataType>(p);
		}

		public override string ToString()
		{
			// The combo box displays this text, and UpdateComboBoxDropDownWidth measures it.
			return m_text;
		}
	}
	#endregion

	public class ComboBoxUtil
	{
		/// <summary>
		/// Update the dropdown width of the ComboBox control so that any Text entry
		///can be shown entirely
		/// </summary>
		public static void UpdateComboBoxDropDownWidth(ComboBox cb)
		{
			Graphics g = cb.CreateGraphics();
			float textWidth = 0.0F;
			foreach (object o in cb.Items)
			{
				// Each item is measured by its ToString(), which is the text the combo box shows,
				// so a ComboBoxEntry is measured by its Text rather than its Value.
				textWidth = Math.Max(textWidth, g.MeasureString(o.ToString(), cb.Font).Width);
			}
			textWidth += 15.0F;//15 pixels is the width of the vertical scroll bar 
			// decimal.Round uses banker's rounding, so a widest text of 105.5 plus 15 gives 120.5,
			// which rounds to 120.
			int dropDownWidth = (int)decimal.Round((decimal)textWidth, 0);
			// Clamp to the working area of the screen that holds the control so the list never
			// extends past it.
			if (dropDownWidth > Screen.GetWorkingArea(cb).Width)
			{
				dropDownWidth = Screen.GetWorkingArea(cb).Width;
			}
			//Set the width only if dropDownWidth is bigger than current dropdon width.
			if (dropDownWidth > cb.DropDownWidth)
			{
				cb.DropDownWidth = dropDownWidth;
			}
			g.Dispose();
		}
	}
}
