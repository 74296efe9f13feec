/*
 * Enumerations naming what a customer display shows and the order in which its text and commands
 * are sent.
 */
namespace IxtaLor {
    public enum DisplayType {
        CLEAR = 0,
        PRICE = 1,
        TOTAL = 2,
        RECEIVE = 4,
        CHANGE = 8
    }

    public enum DisplaySequence {
        NONE = 0,//无动作
        TEXT_THEN_COMMAND = 1,//先显示文本，再DisplayCommand命令
        COMMAND_THEN_TEXT = 2,//先执行DisplayCommand命令，再显示文本
        ALL_TEXT = 3,//全部文本
        ALL_COMMAND = 4//全部命令
    }
}
