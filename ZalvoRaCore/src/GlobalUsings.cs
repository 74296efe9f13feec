// StrUtil, TimeUtil and MathExpr moved to Quanerel.Core (QuanerelCore); Security and the VarTo* extensions live there too.
global using StrUtil = Quanerel.Core.StrUtil;
global using TimeUtil = Quanerel.Core.TimeUtil;
global using MathExpr = Quanerel.Core.MathExpr;
global using Security = Quanerel.Core.Security;
global using static Quanerel.Core.MyExtensions;
