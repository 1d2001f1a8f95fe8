/*
 * A serializable list of PropertyValue pairs that adds nothing to the base list.
 */
namespace ValraLin.FrameWork
{
    [System.Serializable]

    public class PropertyValueList : System.Collections.Generic.List<PropertyValue>
    {
        public PropertyValueList()
        {
        }
    }
}
