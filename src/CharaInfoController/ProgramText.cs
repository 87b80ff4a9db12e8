/*
 * Two text identifiers at 0 and 1; Max equals their count.
 */
namespace CharaInfoController {
    public enum ProgramText {
        Txt64008 = 0,
        Txt64019 = 1,
        Max = 2
    }
}
