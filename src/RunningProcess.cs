/*
 * One segment of the hero's exp bar on the victory screen, as UPDATE_RESULT_CAMPAIGN's "process"
 * sends it: the bar runs from startExp to enddExp out of requiredExp at this level. The victory
 * screen advances startExp while it animates.
 */
public class RunningProcess
{
    public float startExp;
    public float level;
    public float enddExp;
    public float requiredExp;

    public RunningProcess(float startExp, float level, float enddExp, float requiredExp)
    {
        this.startExp = startExp;
        this.level = level;
        this.enddExp = enddExp;
        this.requiredExp = requiredExp;
    }
}
