// Stand-in for the input library's controller-template axis: an axis element of a template (no member is called).
namespace Rewired
{
    public interface IControllerTemplateAxis { }
}
