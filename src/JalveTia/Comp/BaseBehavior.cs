namespace JalveTia.Comp
{
    /// <summary>
    /// Runs OnInitFirst and then OnInitSecond once each, in InitState order: Awake inits first, Start inits
    /// second (a pool may init both at once through DoInit), and Update calls OnUpdate.
    /// </summary>
    public abstract class BaseBehavior : AbstractBehavior
    {
        private InitState m_initState = InitState.NothingInited;

        protected BaseBehavior() : base() { }

        protected override void Awake()
        {
            DoInit(InitState.FirstInited);
        }

        protected override void Start()
        {
            DoInit(InitState.SecondInited);
        }

        protected override void Update()
        {
            OnUpdate();
        }

        public void DoInit(InitState state)
        {
            if (m_initState < InitState.FirstInited && state >= InitState.FirstInited)
            {
                m_initState = InitState.FirstInited;
                OnInitFirst();
            }
            if (m_initState < InitState.SecondInited && state >= InitState.SecondInited)
            {
                m_initState = InitState.SecondInited;
                OnInitSecond();
            }
        }

        protected abstract void OnInitFirst();

        protected abstract void OnInitSecond();

        protected abstract void OnUpdate();
    }
}
