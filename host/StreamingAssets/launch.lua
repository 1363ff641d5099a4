-- The Lua entry that GameMain's module manager requires ("launch"). It holds only what the C# side
-- reads: Launch.Init (called once the Lua state is up), the frame functions that LA_XLuaUpdate
-- forwards (Update, LateUpdate, FixedUpdate, FinalUpdate) and GameMain.OnDestroy (called when the
-- Lua state is torn down).
Launch = {}
GameMain = {}

local updates = 0

function Update(deltaTime, unscaledDeltaTime)
    updates = updates + 1
end

function LateUpdate()
end

function FixedUpdate(fixedDeltaTime)
end

function FinalUpdate()
end

function Launch.Init(isTestScene)
    -- The frame functions above are defined after the module manager fetched LA_XLuaUpdate, so it
    -- is asked to bind them again.
    CS.LA_LuaManager.Instance:GetXLuaUpdate()
    print("launch: Launch.Init")
end

function GameMain.OnDestroy()
    print("launch: GameMain.OnDestroy after " .. updates .. " Lua updates")
end
