// Stand-in for the Five ad SDK: the listener interface that src/FiveAdInterface.cs names.
public interface FiveAdListener { }
