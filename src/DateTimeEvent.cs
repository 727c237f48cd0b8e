/*
 * Pairs an action with a wait period and a repeat flag; the constructor leaves nextOccurancy at
 * its default.
 */
using System;

public class DateTimeEvent
{
    public bool repeat;
    public DateTime nextOccurancy;
    public TimeSpan deltaTime;
    public Action action;

    public DateTimeEvent (TimeSpan waitPeriod, Action func, bool repeating)
    {
        repeat = repeating;   
        deltaTime = waitPeriod;
        action = func;
    }

}
