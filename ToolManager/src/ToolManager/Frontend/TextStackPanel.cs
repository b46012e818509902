/*
 * Both WPF panels return the Text of their TextBlock children joined in child order from ToString,
 * or an empty string if there are none; the wrap panel also reads TextBlocks one level inside
 * child StackPanels.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace toolmanager.Frontend
{
    class TextStackPanel : StackPanel
    {
        public override String ToString()
        {
            String text = "";

            foreach (UIElement e in this.Children)
            {
                // An exact type match, so subclasses of TextBlock are skipped.
                if(e.GetType() == typeof(TextBlock))
                {
                    text = text + ((TextBlock)e).Text;
                }
            }

            return text;
        }
    }

    class TextWrapPanel : WrapPanel
    {
        public override String ToString()
        {
            String text = "";

            foreach (UIElement e in this.Children)
            {
                if (e.GetType() == typeof(TextBlock))
                {
                    text = text + ((TextBlock)e).Text;
                }

                // Also an exact match: a nested TextStackPanel is not read, and nesting stops at
                // one level.
                if (e.GetType() == typeof(StackPanel))
                {
                    foreach (UIElement ui in ((StackPanel)e).Children)
                    {
                        if (ui.GetType() == typeof(TextBlock))
                        {
                            text = text + ((TextBlock)ui).Text;
                        }
                    }
                }
            }

            return text;
        }
    }
}
