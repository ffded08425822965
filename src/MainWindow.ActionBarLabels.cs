/*
 * Fills up to seven caller-owned label strings for an action bar, choosing one fixed set by the
 * IndustryMain field. Each label is whatever Locator.EntityDecoder returns for a fixed integer
 * argument. The strings are passed by ref, so the caller's own variables receive the writes. Any
 * variable a branch does not assign keeps the value the caller gave it.
 */
using System.Windows.Forms;
using C_sharp_generic_methods;


namespace MSGConverter
{
    public partial class MainWindow : Form
    {
        /// <summary>
        /// Selects which label set SetIndustryActionBarLabels writes. Only the values 1 to 8 have a branch.
        /// </summary>
        private int IndustryMain;

        /// <summary>
        /// Reads IndustryMain once per check and writes results only through the ref parameters; it
        /// returns nothing and changes no other state.
        /// </summary>
        private void SetIndustryActionBarLabels(ref string ActionBarButton1, ref string ActionBarButton2, ref string ActionBarButton3, ref string ActionBarButton4, ref string ActionBarButton5, ref string ActionBarButton6, ref string ActionBarButton7)
        {
            // Branches are mutually exclusive and tested in order 1 to 8; for zero, negative or
            // any value above 8 none matches and all seven strings stay exactly as passed in.
            if (IndustryMain == 1)
            {
                // Branch 1 is the only one that assigns ActionBarButton5; every other branch skips
                // it.
                ActionBarButton1 = Locator.EntityDecoder(27672);
                ActionBarButton2 = Locator.EntityDecoder(27707);
                ActionBarButton3 = Locator.EntityDecoder(27728);
                ActionBarButton4 = Locator.EntityDecoder(27751);
                ActionBarButton5 = Locator.EntityDecoder(27770);
                ActionBarButton6 = Locator.EntityDecoder(27801);
                ActionBarButton7 = Locator.EntityDecoder(27814);

            }
            else if (IndustryMain == 2)
            {
                // From here on, branches write six labels and leave ActionBarButton5 untouched, so
                // after IndustryMain 2 the caller still holds its own starting value for button 5.
                ActionBarButton1 = Locator.EntityDecoder(27845);
                ActionBarButton2 = Locator.EntityDecoder(27882);
                ActionBarButton3 = Locator.EntityDecoder(27919);
                ActionBarButton4 = Locator.EntityDecoder(27946);
                ActionBarButton6 = Locator.EntityDecoder(27967);
                ActionBarButton7 = Locator.EntityDecoder(10566);
            }
            else if (IndustryMain == 3)
            {
                ActionBarButton1 = Locator.EntityDecoder(27988);
                ActionBarButton2 = Locator.EntityDecoder(28023);
                ActionBarButton3 = Locator.EntityDecoder(28046);
                ActionBarButton4 = Locator.EntityDecoder(28069);
                // The argument 28086 for button 6 recurs in branches 5 and 6, so those industries
                // show the same sixth label as branch 3.
                ActionBarButton6 = Locator.EntityDecoder(28086);
                ActionBarButton7 = Locator.EntityDecoder(28103);
            }
            else if (IndustryMain == 4)
            {
                ActionBarButton1 = Locator.EntityDecoder(28120);
                ActionBarButton2 = Locator.EntityDecoder(28161);
                ActionBarButton3 = Locator.EntityDecoder(28198);
                ActionBarButton4 = Locator.EntityDecoder(28233);
                // 28250 for button 6 is reused by branch 7, giving IndustryMain 4 and 7 the same
                // sixth label.
                ActionBarButton6 = Locator.EntityDecoder(28250);
                ActionBarButton7 = Locator.EntityDecoder(28271);

            }
            else if (IndustryMain == 5)
            {
                ActionBarButton1 = Locator.EntityDecoder(28290);
                ActionBarButton2 = Locator.EntityDecoder(28313);
                ActionBarButton3 = Locator.EntityDecoder(28326);
                ActionBarButton4 = Locator.EntityDecoder(28339);
                ActionBarButton6 = Locator.EntityDecoder(28086);
                ActionBarButton7 = Locator.EntityDecoder(28352);
            }
            else if (IndustryMain == 6)
            {
                ActionBarButton1 = Locator.EntityDecoder(28371);
                ActionBarButton2 = Locator.EntityDecoder(28408);
                ActionBarButton3 = Locator.EntityDecoder(28423);
                ActionBarButton4 = Locator.EntityDecoder(28436);
                ActionBarButton6 = Locator.EntityDecoder(28086);
                // Branches 5 and 6 pass identical arguments for buttons 6 and 7 (28086 and 28352),
                // so only their first four labels differ.
                ActionBarButton7 = Locator.EntityDecoder(28352);
            }
            else if (IndustryMain == 7)
            {
                ActionBarButton1 = Locator.EntityDecoder(28447);
                ActionBarButton2 = Locator.EntityDecoder(28462);
                ActionBarButton3 = Locator.EntityDecoder(28493);
                ActionBarButton4 = Locator.EntityDecoder(28524);
                ActionBarButton6 = Locator.EntityDecoder(28250);
                ActionBarButton7 = Locator.EntityDecoder(28535);
            }
            else if (IndustryMain == 8)
            {
                // IndustryMain 8 is the highest value handled; its six arguments appear in no
                // other branch.
                ActionBarButton1 = Locator.EntityDecoder(28552);
                ActionBarButton2 = Locator.EntityDecoder(28571);
                ActionBarButton3 = Locator.EntityDecoder(28590);
                ActionBarButton4 = Locator.EntityDecoder(28607);
                ActionBarButton6 = Locator.EntityDecoder(28628);
                ActionBarButton7 = Locator.EntityDecoder(28647);
            }
        }
    }
}
