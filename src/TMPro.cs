namespace TMPro{}
