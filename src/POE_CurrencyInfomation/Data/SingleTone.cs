using System;

namespace POE_CurrencyInfomation.Data
{
	/// <summary>
	/// Creates one instance per ClassType on first access and reuses it afterwards.
	/// </summary>
	public abstract class SingleTone<ClassType> where ClassType : class
	{
		#region PROTECTED메소드
		/// <summary> * 싱글톤을 생성합니다.
		/// </summary>
		protected SingleTone()
		{
			OnCreateInstance();
        }
		#endregion

		#region PUBLIC메소드
		/// <summary> * 싱글톤 객체가 생성되었는지의 여부를 확인합니다.
		/// </summary>
		public static bool ExistInstance
		{
			get { return _Instance != null; }
		}
		#endregion

		#region PUBLIC메소드
		/// <summary> * 인스턴스를 얻어옵니다.
		/// </summary>
		public static ClassType Instance
		{
			get
			{
				// The outer check skips the lock once the instance exists.
				if (_Instance == null)
				{
					lock (_SyncObj)
					{
						// The inner check stops a thread that waited on the lock from creating a
						// second instance.
						if (_Instance == null)
						{	//해당 singletone은 생성자 접근수준이 private이기 때문에 Activator를 사용하여 생성
							_Instance = Activator.CreateInstance(typeof(ClassType), true) as ClassType;
						}
					}
				}
				return _Instance;
			}
		}
		#endregion

		#region PROTECTED메소드
		/// <summary> * 싱글톤 객체가 생성이 완료되었을 때 호출합니다.
		/// </summary>
		protected virtual void OnCreateInstance()
		{
		}
		#endregion

		#region 멤버변수
		/// <summary> * 인스턴스
		/// </summary>
		private static ClassType _Instance = null;
		/// <summary> * 멀티쓰레드환경 block을 위한 Object
		/// </summary>
		private static Object _SyncObj = new Object();
		#endregion

	}
}
