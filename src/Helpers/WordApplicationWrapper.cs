using System;
using Word = Microsoft.Office.Interop.Word;

namespace ZALBEFEN.Addins.WindowsWordAddin.Helpers
{
    /// <summary>
    /// The Word application as the add-in keeps it; made from the Application by assignment.
    /// </summary>
    public class WordApplicationWrapper
    {
        private readonly Word.Application application;

        public WordApplicationWrapper(Word.Application application)
        {
            this.application = application;
        }

        public Word.Documents Documents => application.Documents;

        /// <summary>
        /// Whether a Word object is still alive: a document must still be open, a content control
        /// must still be in an open document. A deleted or closed object fails when read, which
        /// also counts as not valid.
        /// </summary>
        public bool this[object wordObject]
        {
            get
            {
                if (wordObject == null)
                    return false;

                try
                {
                    if (wordObject is Word.Document document)
                    {
                        foreach (Word.Document doc in application.Documents)
                        {
                            if (ReferenceEquals(doc, document))
                                return true;
                        }

                        return false;
                    }

                    if (wordObject is Word.ContentControl control)
                    {
                        var id = control.ID;

                        foreach (Word.Document doc in application.Documents)
                        {
                            foreach (Word.ContentControl cc in doc.ContentControls)
                            {
                                if (ReferenceEquals(cc, control) || cc.ID == id)
                                    return true;
                            }
                        }

                        return false;
                    }

                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        public static implicit operator WordApplicationWrapper(Word.Application application)
        {
            return new WordApplicationWrapper(application);
        }
    }
}
