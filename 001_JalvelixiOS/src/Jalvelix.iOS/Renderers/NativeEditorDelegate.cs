/*
 * Text view delegate that hands the editor's attributed text to NotesNativeEditor.Instance through
 * its TaskCompletionSource, on both start and end of editing, and marks it completed.
 */
using UIKit;
using Jalvelix.Controls;

namespace Jalvelix.iOS
{
	public class NativeEditorDelegate : UITextViewDelegate
	{
		public override void EditingStarted(UITextView textView)
		{
			NotesNativeEditor.Instance._TaskCompletionSourceContent.SetResult(textView.AttributedText);
            NotesNativeEditor.Instance._IsCompleted = true;
        }

        public override void EditingEnded(UITextView textView)
        {
            // SetResult throws if the source is already completed, so the instance's source must
            // be a fresh one before each call.
            NotesNativeEditor.Instance._TaskCompletionSourceContent.SetResult(textView.AttributedText);
            NotesNativeEditor.Instance._IsCompleted = true;
        }
    }
}
