/*
 * Holds typed messages with a title and text, and reduces lists of them by severity. GetWorst
 * ranks Error above Warning and reports everything else as Ok. The list helpers fold it over the
 * items to find the worst type, to pick the text of the first message of that severity, or to join
 * error and warning texts one per line; another helper counts the items of one type.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace VelnoRio.Lib2.Utilities {

    public class MessageListItem {
        private MessageListType type;
        private string title = string.Empty;
        private string text = string.Empty;

        public MessageListItem() { }
        public MessageListItem(MessageListType type, string title, string text) {
            this.type = type;
            this.title = title;
            this.text = text;
        }

        public MessageListType Type {
            get { return type; }
            set { type = value; }
        }
        public string Title {
            get { return title; }
            set { title = value; }
        }
        public string Text {
            get { return text; }
            set { text = value; }
        }

        public static MessageListType GetWorstMessage(List<MessageListItem> messages) {
            // Starts at Ok, so an empty list reports Ok.
            MessageListType worstType = MessageListType.Ok;
            foreach (MessageListItem item in messages) {
                worstType = MessageListItem.GetWorst(worstType, item.Type);
            }
            return worstType;
        }

        public static string GetWorstMessageText(List<MessageListItem> messages) {
            if (messages.Count <= 0) {
                return string.Empty;
            }

            MessageListType worstType = messages[0].Type;
            string ret = messages[0].Title + " - " + messages[0].Text;

            // A later message replaces the current one only when it is strictly worse, so the
            // first message of the worst severity wins. Types Ok, Warning, Warning, Error pick the
            // fourth message, Ok, Warning, Warning pick the second, and an all-Ok list keeps the
            // first.
            for (int i = 1; i < messages.Count; i++) {
                if (MessageListItem.GetWorst(worstType, messages[i].Type) != worstType) {
                    worstType = messages[i].type;
                    ret = messages[i].title + " - " + messages[i].text;
                }
            }
            return ret;
        }

        public static string GetErrorMessageListText(List<MessageListItem> messages,TextModes mode) {
            StringBuilder ret = new StringBuilder();
            foreach (MessageListItem item in messages) {
                // Only Error and Warning items are included. Each is followed by a newline, even
                // when mode matches no case and nothing else was appended.
                if (item.Type == MessageListType.Error || item.type == MessageListType.Warning) {
                    switch (mode)
                    {
                        case TextModes.Text:
                            ret.Append(item.Text);
                            break;
                        case TextModes.Title:
                            ret.Append(item.Title);
                            break;
                        case TextModes.Both:
                            ret.Append(item.Title + " - " + item.Text);
                            break;
                    }//switch
                    ret.Append(Environment.NewLine);
                }
            }
            return ret.ToString();
        }
        /// <summary>
        /// Any type other than Error or Warning counts as Ok, so the result is one of these three
        /// values.
        /// </summary>
        public static MessageListType GetWorst(MessageListType m1, MessageListType m2) {
            if (m1 == MessageListType.Error || m2 == MessageListType.Error) {
                return MessageListType.Error;
            }
            if (m1 == MessageListType.Warning || m2 == MessageListType.Warning) {
                return MessageListType.Warning;
            }
            return MessageListType.Ok;
        }
        /// <summary>
        /// Gives the same output as GetErrorMessageListText with TextModes.Both.
        /// </summary>
        public static string GetErrorMessagesOnAString(List<MessageListItem> messages) {
            StringBuilder ret = new StringBuilder();
            foreach (MessageListItem item in messages) {
                if (item.Type == MessageListType.Error || item.type == MessageListType.Warning) {
                    ret.Append(item.title + " - " + item.text);
                    ret.Append(Environment.NewLine);
                }
            }
            return ret.ToString();
        }

        /// <summary>
        /// Counts exact matches on type; an empty list gives 0.
        /// </summary>
        public static int GeCountByType(List<MessageListItem> messages,MessageListType type) {
            int ret = 0;
            foreach (MessageListItem item in messages) {
                if (item.Type == type) {
                    ret++;
                }
            }
            return ret;
        }
    }

}
