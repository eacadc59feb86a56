// Namespaces that the files' using lines name, of parts that hold no class this build needs.
namespace app { }
namespace lib { }
namespace ComponentBind { }
namespace SDK.Frameworks.Ad { }
namespace PRIROLIOData { }
namespace PRIROLIOUtil { }
namespace PRIROLIOBoard { }
namespace PRIROLIOCore { }
namespace PRIROLIO.Scripts.BigInt { }
namespace PRIROLIO.Scripts.Pool { }
namespace PRIROLIO.Scripts.Managers { }
namespace Scripts.Managers { }
namespace SinglularNotification { }
namespace BSKEvent { }
namespace BSKEvents { }
namespace PRIROLIO.Scripts.UI { }
namespace GiftCore.Account { }
