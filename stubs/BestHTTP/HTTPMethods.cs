// Stand-in for the BestHTTP plug-in's request methods (the plug-in is not here).
namespace BestHTTP
{
    public enum HTTPMethods { Get, Post }
}
