namespace SimpleJSON{}
