// Stand-in for SGuard's secure variable: holds the value it is given. The real one masks the value in
// memory against cheat tools; nothing is masked here.
namespace SGuard
{
	public class CSecureVar<T>
	{
		T m_value;

		public T Get() { return m_value; }

		public void Set(T value) { m_value = value; }
	}
}
