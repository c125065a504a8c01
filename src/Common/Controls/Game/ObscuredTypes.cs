namespace CodeStage.AntiCheat.ObscuredTypes{}
