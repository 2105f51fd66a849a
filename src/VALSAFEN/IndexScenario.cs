/*
 * Scenario step that does nothing but finish when played; it only carries an integer index, which
 * ToString returns as text.
 */
namespace VALSAFEN
{
    class IndexScenario : BaseScenario
    {
        public int Index;

        public override string ToString()
        {
            return Index.ToString();
        }

        public IndexScenario(int index)
        {
            Index = index;
        }

        public override void Play()
        {
            base.Play();
            Finish();
        }
    }
}
