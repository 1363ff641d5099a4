/// <summary>
/// Doubly linked list with pooled nodes: a node can be deleted in any order through the handle
/// AddTail gave. Iterate from Begin() while the node is not End(), stepping with Next().
/// </summary>
public class MDoublyList<T> where T : class
{
    public class ListNode
    {
        public T data;
        public ListNode prev;
        public ListNode next;
        public bool isValid;
    }

    private ListNode m_kHead;
    private ListNode m_kTail;
    private int m_iCount;

    public int Count
    {
        get { return m_iCount; }
    }

    public ListNode AddTail(T kData)
    {
        ListNode kNode = MActionObjectPool<ListNode>.Get();
        kNode.data = kData;
        kNode.isValid = true;
        kNode.prev = m_kTail;
        kNode.next = null;
        if (m_kTail != null)
            m_kTail.next = kNode;
        else
            m_kHead = kNode;
        m_kTail = kNode;
        m_iCount++;
        return kNode;
    }

    public void Delete(ListNode kNode)
    {
        if (kNode == null || !kNode.isValid)
            return;
        if (kNode.prev != null)
            kNode.prev.next = kNode.next;
        else
            m_kHead = kNode.next;
        if (kNode.next != null)
            kNode.next.prev = kNode.prev;
        else
            m_kTail = kNode.prev;
        kNode.prev = null;
        kNode.next = null;
        kNode.data = null;
        kNode.isValid = false;
        m_iCount--;
        MActionObjectPool<ListNode>.Release(kNode);
    }

    public ListNode Begin()
    {
        return m_kHead;
    }

    public ListNode End()
    {
        return null;
    }

    public ListNode Next(ListNode kNode)
    {
        return kNode.next;
    }
}
