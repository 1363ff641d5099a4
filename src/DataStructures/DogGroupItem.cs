/*
 * Holds one long id together with its data object of type T, both set by the constructor.
 */
namespace DataStructures {
    /// <summary>
    /// 数据组中的一项：数据id和对应的数据对象
    /// </summary>
    public class DogGroupItem<T>
    {
        public T dataObj;
        public long dataId;
        
        public DogGroupItem( long id, T obj)
        {
            dataId = id;
            dataObj = obj;
            
        }
    }
}
