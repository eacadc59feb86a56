// Namespaces that the files' using lines name, of parts that hold no class this build needs.
namespace app { }
namespace lib { }
namespace ComponentBind { }
namespace SDK.Frameworks.Ad { }
namespace GiftCore.Account { }
