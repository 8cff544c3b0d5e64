/*
 * Trims an Entry's text whenever a change makes it longer than MaxLength; the handler is
 * subscribed on attach and removed on detach.
 */
using Xamarin.Forms;

namespace SeldeRa.other
{
    public class EntryLengthValidatorBehavior : Behavior<Entry>
	{
		public int MaxLength { get; set; }

		protected override void OnAttachedTo(Entry bindable)
		{
			base.OnAttachedTo(bindable);
			bindable.TextChanged += OnEntryTextChanged;
		}

		protected override void OnDetachingFrom(Entry bindable)
		{
			base.OnDetachingFrom(bindable);
			bindable.TextChanged -= OnEntryTextChanged;
		}
		private void OnEntryTextChanged(object sender, TextChangedEventArgs e)
		{
			var entry = (Entry)sender;

			// Null text makes this comparison false, so it is left alone.
			if (entry.Text?.Length > MaxLength)
			{
				var val = entry.Text;
				val = val.Remove((val.Length - 1));
				// Assigning Text raises TextChanged again, so trimming repeats one character at a
				// time until the length fits.
				entry.Text = val;
			}
		}
	}



}
