// Plain stand-in for the UniRate plug-in: the type alone, which RateMenuController holds in an unused field.
public class UniRate
{
}
